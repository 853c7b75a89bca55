// Stand-in for the Hub server and its OIDC sign-in authority (servers): a plain HTTP server on 127.0.0.1. The Hub
// answers requests that carry the access token it accepts (else 401): GET serves the JSON stored for the path,
// POST and PUT store the JSON they carry (under path/{Id} when it has one) and answer it, a path given a failure
// answers that. The authority serves its discovery document, and its token endpoint trades the refresh token that it
// accepts for new tokens (it holds no signing keys).
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;

namespace Stubs
{
	public class HubServer : IDisposable
	{
		readonly HttpListener listener = new HttpListener();

		public HubServer()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			var port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Url = $"http://127.0.0.1:{port}/";
			listener.Prefixes.Add(Url);
			listener.Start();
			Task.Run(Serve);
		}

		public string Url { get; }

		public string Authority => Url + "oidc";

		public string AccessToken { get; set; }

		public string RefreshToken { get; set; }

		public int TokenRequests { get; private set; }

		public NameValueCollection LastHeaders { get; private set; }

		public ConcurrentDictionary<string, string> Documents { get; } = new ConcurrentDictionary<string, string>();

		public ConcurrentDictionary<string, (int Status, string Body)> Failures { get; } = new ConcurrentDictionary<string, (int Status, string Body)>();

		public void Dispose()
		{
			listener.Close();
		}

		async Task Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await listener.GetContextAsync();
				}
				catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException)
				{
					return;
				}

				var path = context.Request.Url.AbsolutePath.Trim('/');
				var body = new StreamReader(context.Request.InputStream).ReadToEnd();
				var (status, answer) = path.StartsWith("oidc/") ? Authorize(path, body) : Answer(context.Request, path, body);
				context.Response.StatusCode = status;
				context.Response.ContentType = "application/json";
				var data = Encoding.UTF8.GetBytes(answer ?? string.Empty);
				context.Response.OutputStream.Write(data);
				context.Response.Close();
			}
		}

		(int, string) Authorize(string path, string body)
		{
			if (path == "oidc/.well-known/openid-configuration")
				return (200, new JsonObject { ["issuer"] = Authority, ["token_endpoint"] = Authority + "/connect/token", ["jwks_uri"] = Authority + "/jwks" }.ToJsonString());

			if (path == "oidc/jwks")
				return (200, "{\"keys\":[]}");

			var form = System.Web.HttpUtility.ParseQueryString(body);
			if (path != "oidc/connect/token" || form["grant_type"] != "refresh_token" || form["refresh_token"] != RefreshToken)
				return (400, "{\"error\":\"invalid_grant\"}");

			TokenRequests++;
			AccessToken = Guid.NewGuid().ToString("N");
			RefreshToken = Guid.NewGuid().ToString("N");
			return (200, new JsonObject { ["access_token"] = AccessToken, ["refresh_token"] = RefreshToken, ["token_type"] = "Bearer", ["expires_in"] = 3600 }.ToJsonString());
		}

		(int, string) Answer(HttpListenerRequest request, string path, string body)
		{
			if (request.Headers["Authorization"] != "Bearer " + AccessToken)
				return (401, null);

			LastHeaders = request.Headers;
			if (Failures.TryGetValue(path, out var failure))
				return failure;

			if (request.HttpMethod == "GET")
				return Documents.TryGetValue(path, out var document) ? (200, document) : (404, null);

			var id = body.StartsWith("{") ? (JsonNode.Parse(body)["Id"] ?? JsonNode.Parse(body)["id"])?.ToString() : null;
			Documents[id == null ? path : path + "/" + id] = body;
			return (200, body);
		}
	}
}
