// Stand-in for the PasswordManagerAccess library's Zoho Vault client (not served by NuGet here): signs in with the
// pass phrase at the address that ZOHO_VAULT_URL names (the Zoho Vault service of the region otherwise) and reads
// the vault's secrets. Only the members that the project's files call.
using PasswordManagerAccess.Common;

namespace PasswordManagerAccess.ZohoVault
{
	public class Account : VaultAccount
	{
	}

	public class Credentials
	{
		public Credentials(string username, string password, string passphrase)
		{
			Username = username;
			Password = password;
			Passphrase = passphrase;
		}

		public string Username { get; }

		public string Password { get; }

		public string Passphrase { get; }
	}

	public class Vault
	{
		Vault(Account[] accounts) => Accounts = accounts;

		public Account[] Accounts { get; }

		/// <param name="domain">The top-level domain of the account's region: "com", "eu", "in", "com.au".</param>
		/// <exception cref="BadCredentialsException">The service refused the user name, the password or the pass phrase.</exception>
		/// <exception cref="NetworkErrorException">The service could not be reached.</exception>
		public static Vault Open(Credentials credentials, string domain)
		{
			var url = Environment.GetEnvironmentVariable("ZOHO_VAULT_URL") ?? "https://vault.zoho." + domain;
			var form = new Dictionary<string, string> { ["username"] = credentials.Username, ["password"] = credentials.Password, ["passphrase"] = credentials.Passphrase };
			return new Vault(JsonService.SignInAndRead<Account>(url, "api/login", form, "api/secrets"));
		}
	}
}
