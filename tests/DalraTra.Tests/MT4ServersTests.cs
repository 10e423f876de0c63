using System.Diagnostics;
using DalraTra.Classes.Helpers;

namespace DalraTra.Tests
{
    /// <summary>
    /// Finding the servers of the terminal stand-in, which connects to the trade servers of its
    /// servers.ini (stubs/mt4/servers.py, started by stubs/setup.sh).
    /// </summary>
    [Collection("Model")]
    public class MT4ServersTests
    {
        [Fact]
        public void FindsTheServersOfTheTerminalItStartsAndLeavesOneItDidNotStart()
        {
            string install = MT4Tests.Install();
            var helper = new HelperGetMT4Servers();
            Func<bool> run = () =>
            {
                helper.Execute(install, null);
                return ((Thread)typeof(HelperGetMT4Servers).GetField("_thread", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.GetValue(helper)).Join(60000);
            };
            Assert.True(run());
            Assert.Equal(File.ReadAllLines(Path.Combine(install, "servers.ini")).OrderBy(s => s), helper.GetServers().OrderBy(s => s));

            // Again on the same helper, with the user's own terminal open.
            Process terminal = Process.Start(Path.Combine(install, "terminal.exe"));
            ModelFixture.WaitFor(() => Process.GetProcessesByName("terminal").Length > 0, 30);
            Assert.True(run());
            Assert.False(terminal.HasExited);
            terminal.Kill();
            Assert.Equal(2, helper.GetServers().Count);
        }
    }
}
