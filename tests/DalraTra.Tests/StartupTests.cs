/*
 * Checks that the shared Model's startup reached its loaded state against the services. It also
 * checks that a CurrencyExchange retrying an unreachable address runs on a background thread,
 * which does not keep the process alive.
 */
using System.Reflection;
using DalraTra.Classes;

namespace DalraTra.Tests
{
    [Collection("Model")]
    public class StartupTests
    {
        private readonly ModelFixture _fixture;

        public StartupTests(ModelFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void ModelStagesReachLoadedAgainstTheServices()
        {
            var model = _fixture.Model;

            Assert.True(model.loaded);
            Assert.True(model.currencyExchange.loaded);
            Assert.Equal(ModelFixture.DataFolder, model.settings.dataFolder);
            Assert.NotEmpty(model.history.symbols);
            Assert.Equal(100, model.loadedPercent);
            // The licence stand-in always refuses.
            Assert.NotEqual(36, model.license.identifier.Length);
            Assert.False(model.updateManager.updateRequired);
        }

        [Fact]
        public void RatesRetriedWhileTheServiceIsUnreachableDoNotHoldTheProcessOpen()
        {
            // A separate instance, so the Model's rates are untouched. Its private _url is pointed
            // at port 1 on loopback, UpdateRates starts the thread and IsBackground is read while
            // it retries. Restoring the URL then lets a retry succeed and loaded become true.
            var rates = new CurrencyExchange();
            FieldInfo url = typeof(CurrencyExchange).GetField("_url", BindingFlags.NonPublic | BindingFlags.Instance);
            string service = (string)url.GetValue(rates);
            url.SetValue(rates, "https://127.0.0.1:1/currencies.php");
            rates.UpdateRates();
            bool background = ((Thread)typeof(CurrencyExchange).GetField("_thread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(rates)).IsBackground;
            url.SetValue(rates, service);

            ModelFixture.WaitFor(() => rates.loaded, 30);
            Assert.True(background);
        }
    }
}
