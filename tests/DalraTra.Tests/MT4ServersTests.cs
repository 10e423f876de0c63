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
        public void FindsTheServersOfTheTerminalItStarts()
        {
            var helper = new HelperGetMT4Servers();
            helper.Execute(MT4Tests.Install(), null);
            ModelFixture.WaitFor(() => helper.complete, 60);

            Assert.Equal(File.ReadAllLines(Path.Combine(MT4Tests.Install(), "servers.ini")).OrderBy(s => s), helper.GetServers().OrderBy(s => s));
        }
    }
}
