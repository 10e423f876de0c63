/*
 * Sets every thread's culture to en-GB, then routes both UI-thread exceptions and any other
 * unhandled exceptions into Classes.ErrorLog.LogError before running MainWindow's message loop.
 */
namespace DalraTra;

static class Program {
    [STAThread]
    static void Main() {
        System.Globalization.CultureInfo customCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-GB");
        System.Threading.Thread.CurrentThread.CurrentCulture = customCulture;
        System.Threading.Thread.CurrentThread.CurrentUICulture = customCulture;
        // Setting the defaults as well as the current thread gives threads created later the same
        // en-GB formatting.
        System.Globalization.CultureInfo.DefaultThreadCurrentCulture = customCulture;
        System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = customCulture;

        ApplicationConfiguration.Initialize();

        // Both handlers are attached before MainWindow is constructed, so exceptions from its
        // start-up are also logged.
        Application.ThreadException += Application_ThreadException;
        AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

        Application.Run(new MainWindow());
    }

    private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e) {
        // With an inner exception, its stack trace and message are logged beside the outer
        // message; otherwise the outer trace goes with an empty third argument.
        if (e.Exception.InnerException != null) {
            Classes.ErrorLog.LogError(e.Exception.InnerException.StackTrace, e.Exception.Message, e.Exception.InnerException.Message);
        } else {
            Classes.ErrorLog.LogError(e.Exception.StackTrace, e.Exception.Message, "");
        }
    }

    private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e) {
        Exception ex = e.ExceptionObject as Exception;
        if (ex.InnerException != null) {
            Classes.ErrorLog.LogError(ex.InnerException.StackTrace, ex.Message, ex.InnerException.Message);
        } else {
            Classes.ErrorLog.LogError(ex.StackTrace, ex.Message, "");
        }
    }
}
