/*
 * Wraps a TcpListener so that accepting a client gives up after a set time.
 * AcceptTcpClientWithTimeoutAsync races the accept against a delay, and Start must be called
 * before it.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace DalraTra.Classes.Net
{
    public class TcpListenerWithTimeout
    {
        private readonly TcpListener _tcpListener;
        private readonly TimeSpan _timeout;

        public TcpListenerWithTimeout(IPAddress ipAddress, int port, TimeSpan timeout)
        {
            _tcpListener = new TcpListener(ipAddress, port);
            _timeout = timeout;
        }

        public void Start()
        {
            _tcpListener.Start();
        }

        public async Task<TcpClient> AcceptTcpClientWithTimeoutAsync()
        {
            var acceptTask = _tcpListener.AcceptTcpClientAsync();
            var delayTask = Task.Delay(_timeout);

            var completedTask = await Task.WhenAny(acceptTask, delayTask);

            if (completedTask == acceptTask)
            {
                return await acceptTask;
            }
            else
            {
                // On timeout the listener is restarted: stopping it ends the abandoned accept, and
                // starting it again leaves it listening for the next call.
                _tcpListener.Stop();
                _tcpListener.Start();
                throw new TimeoutException("AcceptTcpClient timed out.");
            }
        }

        public void Stop()
        {
            _tcpListener.Stop();
        }
    }
}
