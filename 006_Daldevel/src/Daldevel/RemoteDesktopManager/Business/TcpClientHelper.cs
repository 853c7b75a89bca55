/*
 * Opens a TCP connection with an upper bound on how long the caller blocks. Connect runs
 * BeginConnect on the thread pool and waits on it; BeginConnect reports back through the shared
 * connected and exception fields rather than throwing, and Connect then keeps the client, rethrows
 * the stored error or throws a TimeoutException.
 */
using System;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Daldevel.RemoteDesktopManager.Business
{
    public class TcpClientHelper
    {
        private readonly string hostname;
        private readonly int port;
        private readonly int timeout_milliseconds;

        private bool connected;
        private TcpClient connection;
        private Exception exception;

        public TcpClientHelper(string hostname, int port, int timeout_milliseconds)
        {
            this.hostname = hostname;
            this.port = port;
            this.timeout_milliseconds = timeout_milliseconds;
        }

        public TcpClient Client => connection;

        public void Connect()
        {
            // Reset so a repeated call does not act on the previous attempt's outcome.
            connected = false;
            exception = null;

            Task<TcpClient> task = Task.Run(() => BeginConnect());

            // A timeout of -1 waits indefinitely; after a timeout the attempt keeps running in the
            // background and Client is left unchanged.
            if (task.Wait(timeout_milliseconds))
            {
                connection = task.Result;

                if (connected)
                {
                    return;
                }

                if (exception != null)
                {
                    throw exception;
                }
            }
            else
            {
                throw new TimeoutException(string.Format("TcpClient connection to {0}:{1} timed out", hostname, port));
            }
        }

        protected async Task<TcpClient> BeginConnect()
        {
            try
            {
                TcpClient connection = new TcpClient();
                await connection.ConnectAsync(hostname, port);
                connected = true;
                return connection;
            }
            catch (Exception e)
            {
                exception = e;
                return null;
            }
        }
    }
}
