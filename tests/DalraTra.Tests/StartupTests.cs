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
    }
}
