/*
 * Serves HTTP on a loopback port for tests. The constructor finds a free port, starts listening
 * and runs a background loop. For each request the loop reads the body, records a summary line,
 * asks the handler for a status and JSON body, lets the optional headers callback adjust the
 * response, and closes it. Dispose stops the listener, which ends the loop.
 */
using System.Net;
using System.Net.Sockets;

namespace Daldevel.Tests
{
    // A server on this machine that answers each request with what the test's handler gives (status, JSON body, and
    // the headers that the test sets).
    sealed class LocalServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly List<string> Requests = new List<string>();

        public LocalServer(Func<HttpListenerRequest, string, (int, string)> handler, Action<HttpListenerRequest, HttpListenerResponse> headers = null)
        {
            // Binding a TcpListener to port 0 makes the system pick a free port. The listener is
            // then released so that HttpListener can take the port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
            probe.Stop();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            _ = Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    // The loop runs on a pool thread, so readers of Requests should take the same
                    // lock. Each entry is the method, raw URL and Authorization header joined by
                    // spaces, with the last part empty when the header is absent.
                    lock (Requests)
                        Requests.Add($"{context.Request.HttpMethod} {context.Request.RawUrl} {context.Request.Headers["Authorization"]}");
                    var (status, json) = handler(context.Request, body);
                    context.Response.StatusCode = status;
                    context.Response.ContentType = "application/json";
                    // Runs after the status and content type are set, so it can replace them.
                    headers?.Invoke(context.Request, context.Response);
                    // A null body from the handler gives an empty response.
                    context.Response.OutputStream.Write(System.Text.Encoding.UTF8.GetBytes(json ?? ""));
                    context.Response.Close();
                }
            });
        }

        public string Url { get; }

        public void Dispose() => listener.Close();
    }
}
