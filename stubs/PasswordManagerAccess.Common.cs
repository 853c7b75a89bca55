// Stand-in for the PasswordManagerAccess library (password-manager clients, not served by NuGet here): what its
// LastPass and Zoho Vault clients share. Each client talks HTTP (JSON) to the service's address, which an environment
// variable points at a server on this machine. Only the members that the project's files call.
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;

namespace PasswordManagerAccess.Common
{
	/// <summary>One account of a vault, as the services answer it (JSON, names in any case).</summary>
	public class VaultAccount
	{
		public string Id { get; set; }

		public string Name { get; set; }

		public string Username { get; set; }

		public string Password { get; set; }

		public string Url { get; set; }
	}

	public class BaseException : Exception
	{
		public BaseException(string message) : base(message)
		{
		}
	}

	/// <summary>The service refused the user name, the password or the pass phrase.</summary>
	public class BadCredentialsException : BaseException
	{
		public BadCredentialsException(string message) : base(message)
		{
		}
	}

	/// <summary>The service could not be reached or answered with an error.</summary>
	public class NetworkErrorException : BaseException
	{
		public NetworkErrorException(string message, Exception inner = null) : base(message + (inner == null ? "" : ": " + inner.Message))
		{
		}
	}

	/// <summary>
	/// Signs in with a form (POST {login path}), then reads the accounts (GET {accounts path}) with the session token
	/// that the sign-in answered ({"token": "..."}), sent as a bearer token.
	/// </summary>
	internal static class JsonService
	{
		static readonly JsonSerializerOptions options = new() { PropertyNameCaseInsensitive = true };

		public static T[] SignInAndRead<T>(string baseUrl, string loginPath, Dictionary<string, string> form, string accountsPath)
		{
			using var client = new HttpClient { BaseAddress = new Uri(baseUrl.TrimEnd('/') + "/") };
			try
			{
				var login = client.PostAsync(loginPath, new FormUrlEncodedContent(form)).Result;
				if (login.StatusCode == HttpStatusCode.Unauthorized || login.StatusCode == HttpStatusCode.Forbidden)
					throw new BadCredentialsException("Invalid username, password or pass phrase");
				login.EnsureSuccessStatusCode();
				var token = login.Content.ReadFromJsonAsync<JsonElement>().Result.GetProperty("token").GetString();

				client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
				return client.GetFromJsonAsync<T[]>(accountsPath, options).Result;
			}
			catch (AggregateException ex) when (ex.InnerException is HttpRequestException || ex.InnerException is JsonException)
			{
				throw new NetworkErrorException("The request to " + baseUrl + " failed", ex.InnerException);
			}
			catch (HttpRequestException ex)
			{
				throw new NetworkErrorException("The request to " + baseUrl + " failed", ex);
			}
		}
	}
}
