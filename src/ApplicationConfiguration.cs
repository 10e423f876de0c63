namespace DalraTra
{
    /// <summary>
    /// The start-up settings that the .NET WinForms project generator gave Program.Main.
    /// </summary>
    internal static class ApplicationConfiguration
    {
        public static void Initialize()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }
    }
}
