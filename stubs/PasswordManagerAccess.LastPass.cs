// Stand-in for the PasswordManagerAccess library's LastPass client (not served by NuGet here): signs in at the
// address that LASTPASS_URL names (the LastPass service otherwise) and reads the vault's accounts.
// Only the members that the project's files call.
using PasswordManagerAccess.Common;

namespace PasswordManagerAccess.LastPass
{
	public class Account : VaultAccount
	{
	}

	public class Vault
	{
		Vault(Account[] accounts) => Accounts = accounts;

		public Account[] Accounts { get; }

		/// <exception cref="BadCredentialsException">The service refused the user name or the password.</exception>
		/// <exception cref="NetworkErrorException">The service could not be reached.</exception>
		public static Vault Open(string username, string password)
		{
			var url = Environment.GetEnvironmentVariable("LASTPASS_URL") ?? "https://lastpass.com";
			var form = new Dictionary<string, string> { ["username"] = username, ["password"] = password };
			return new Vault(JsonService.SignInAndRead<Account>(url, "login.php", form, "getaccts.php"));
		}
	}
}
