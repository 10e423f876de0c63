using DalraTra.Classes;
using DalraTra.Classes.Model;

namespace DalraTra.Tests
{
    /// <summary>
    /// Starts the program once, as Program.Main does (the main window on its own UI thread, which
    /// starts the Model), with its settings and data folder under a temporary home, against the
    /// stand-in services of stubs/setup.sh.
    /// </summary>
    public class ModelFixture : IDisposable
    {
        public static readonly string Home = Path.Combine(Path.GetTempPath(), "dalratra-tests-" + Guid.NewGuid().ToString("N"));
        public static readonly string DataFolder = Path.Combine(Home, "data");
        public Model Model { get; }

        public ModelFixture()
        {
            var culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-GB");
            Thread.CurrentThread.CurrentCulture = culture;
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = culture;
            System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = culture;

            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Home, "config"));
            // Mono's user store there starts empty: give it the trust stubs/setup.sh gives the user's own
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("cert-sync",
                "--quiet --user /etc/ssl/certs/ca-certificates.crt") { UseShellExecute = false }).WaitForExit();
            Directory.CreateDirectory(DataFolder);
            new SettingsManager().dataFolder = DataFolder;

            Model = Model.GetInstance();
            Thread ui = new Thread(() => Application.Run(new MainWindow()));
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            WaitFor(() => Model.loaded, 180);
        }

        public void Dispose()
        {
            Model.exit = true;
        }

        public static void WaitFor(Func<bool> condition, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end) throw new TimeoutException("Condition not met in " + seconds + "s");
                Thread.Sleep(100);
            }
        }
    }

    [CollectionDefinition("Model")]
    public class ModelCollection : ICollectionFixture<ModelFixture> { }
}
