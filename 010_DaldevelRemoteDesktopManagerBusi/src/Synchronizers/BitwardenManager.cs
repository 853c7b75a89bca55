/*
 * Wraps the Bitwarden client library for the synchronizer. It opens a whole vault with API-key
 * credentials and caches it, then serves accounts, collections, organizations and SSH keys from
 * that cache. It can also fetch one item in its own short login session. Authenticate or
 * InitializeAPIKey must succeed before the cached getters return anything; until then they return
 * null. The execution context supplies the device ID, progress display, logging and error
 * messages. ExtractSecret turns a stored TOTP value into a bare Base32 key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using PasswordManagerAccess.Bitwarden;
using PasswordManagerAccess.Common;
using Daldevel.RemoteDesktopManager.Properties;

namespace Daldevel.RemoteDesktopManager.Business.Synchronizers
{
    using Client = PasswordManagerAccess.Bitwarden.Client;
    public class BitwardenManager
    {
        public BitwardenManager(IBitwardenManagerExecutionContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Vault is set by a successful InitializeAPIKey or through the public setter. When
        /// Client.Open throws, the assignment is skipped, so a failed reload leaves any earlier
        /// vault in place.
        /// </summary>
        public bool IsInitialized => this.Vault != null;

        public Vault? Vault { get; set; }

        /// <summary>
        /// Reads the credentials and host settings from the sync connection and loads the vault.
        /// The custom URL is passed only in Custom mode, so a custom URL left on the connection is
        /// ignored for the other hosts. On failure it returns false and, unless silent, shows an
        /// error naming Bitwarden.
        /// </summary>
        public async Task<bool> Authenticate(SyncConnection syncConnection, bool isSilent)
        {
            var password = syncConnection.BitwardenPassword;
            var clientId = syncConnection.BitwardenClientID;
            var clientSecret = syncConnection.BitwardenClientSecret;

            if (await this.InitializeAPIKey(
                clientId,
                clientSecret,
                password,
                syncConnection.BitwardenHostMode,
                syncConnection.BitwardenHostMode == BitwardenHostMode.Custom ? syncConnection.BitwardenCustomUrl : string.Empty,
                isSilent) == true)
            {
                return true;
            }
            else
            {
                if (!isSilent)
                {
                    this.context.ShowErrorMessage(
                    string.Format(MsgResources.UnableToRetrieveXCredentials, StaticResources.Bitwarden));
                }

                return false;
            }
        }

        public static string ExtractSecret(string input)
        {
            if (string.IsNullOrWhiteSpace(input))
            {
                return string.Empty;
            }

            input = input.Trim();

            if (input.StartsWith(OTP_URL_PREFIX, StringComparison.OrdinalIgnoreCase))
            {
                Match m = SecretParam.Match(input);
                if (!m.Success)
                {
                    return string.Empty;
                }

                string secret = KeepOnlyBase32UpperNoPadding(m.Groups[1].Value);
                return secret.Length > 0 ? secret : string.Empty;
            }

            string cleaned = KeepOnlyBase32UpperNoPadding(input);
            return cleaned.Length > 0 ? cleaned : string.Empty;
        }

        public static string GenerateRandomDeviceId()
            => Client.GenerateRandomDeviceId();

        /// <summary>
        /// Fetches a single account by ID in its own login session and never touches the cached
        /// Vault. A failing LogIn propagates to the caller. Once logged in, LogOut runs in finally
        /// even if GetItem throws. Returns null, with a debug log line, when no item has that ID.
        /// </summary>
        public async Task<PasswordManagerAccess.Bitwarden.Account?> GetAccount(
            string accountId,
            string clientId,
            string clientSecret,
            string password,
            BitwardenHostMode hostMode,
            string customUrl = "",
            bool isSilent = false)
        {
            PasswordManagerAccess.Bitwarden.Account? account = null;

            var session = await Client.LogIn(
                new ClientInfoApi
                {
                    BaseUrl = GetBaseURL(hostMode, customUrl),
                    ClientId = clientId,
                    ClientSecret = clientSecret,
                    Password = password,
                    DeviceId = context.GetBitwardenDeviceId()
                });

            try
            {
                var item = await Client.GetItem(accountId, session);

                // The first handler receives an account, null stands in the SSH key position, and
                // the third handles the no-item case.
                item.Switch(
                    acc => account = acc,
                    null,
                    noItem => this.context.LogDebug($"Bitwarden {nameof(GetAccount)}: No item found"));
            }
            finally
            {
                await Client.LogOut(session);
            }

            return account;
        }

        public Account[]? GetAccounts()
        {
            if (this.IsInitialized)
            {
                return this.Vault!.Accounts;
            }

            return null;
        }

        public Collection? GetCollection(string id)
        {
            if (!this.IsInitialized)
            {
                return null;
            }

            return this.Vault!.CollectionsById.GetValueOrDefault(id);
        }

        public Collection[]? GetCollections()
        {
            if (this.IsInitialized)
            {
                return this.Vault!.Collections;
            }

            return null;
        }

        /// <summary>
        /// Folder listing is left to the context, which gets the initialization state and the
        /// possibly null vault.
        /// </summary>
        public string[]? GetFolders(BitwardenCredentialMode credentialMode)
        {
            return this.context.GetFolders(credentialMode, this.IsInitialized, this.Vault);
        }

        public Organization? GetOrganization(string id)
        {
            if (!this.IsInitialized)
            {
                return null;
            }

            return this.Vault!.OrganizationsById.GetValueOrDefault(id);
        }

        public Organization[]? GetOrganizations()
        {
            if (this.IsInitialized)
            {
                // Sorted by name ignoring case, into a new array on each call.
                return this.Vault!.Organizations.OrderBy(o => o.Name, StringComparer.OrdinalIgnoreCase).ToArray();
            }

            return null;
        }

        /// <summary>
        /// Same session pattern as GetAccount, but only the SSH key case is captured and the
        /// account handler is null.
        /// </summary>
        public async Task<SshKey?> GetSshKey(
            string sshKeyId,
            string clientId,
            string clientSecret,
            string password,
            BitwardenHostMode hostMode,
            string customUrl = "",
            bool isSilent = false)
        {
            SshKey? sshKey = null;

            var session = await Client.LogIn(
                new ClientInfoApi
                {
                    BaseUrl = GetBaseURL(hostMode, customUrl),
                    ClientId = clientId,
                    ClientSecret = clientSecret,
                    Password = password,
                    DeviceId = context.GetBitwardenDeviceId()
                });

            try
            {
                var item = await Client.GetItem(sshKeyId, session);

                item.Switch(null, key => sshKey = key, _ => this.context.LogDebug($"Bitwarden {nameof(GetSshKey)}: No item found"));
            }
            finally
            {
                await Client.LogOut(session);
            }

            return sshKey;
        }

        public SshKey[]? GetSshKeys()
        {
            if (this.IsInitialized)
            {
                return this.Vault!.SshKeys;
            }

            return null;
        }

        /// <summary>
        /// Opens the vault through the client library and caches it in Vault. Any exception is
        /// logged and reported as false rather than thrown. HideWaitProgress runs in finally on
        /// every path, including silent calls where no progress was shown.
        /// </summary>
        public async Task<bool> InitializeAPIKey(string clientId, string clientSecret, string password, BitwardenHostMode hostMode, string customUrl = "", bool isSilent = false)
        {
            if (!isSilent)
            {
                this.context.ShowWaitProgress(MsgResources.LoadingAccountList);
            }

            try
            {
                this.Vault = await Client.Open(new ClientInfoApi
                {
                    BaseUrl = GetBaseURL(hostMode, customUrl),
                    ClientId = clientId,
                    ClientSecret = clientSecret,
                    Password = password,
                    DeviceId = context.GetBitwardenDeviceId()
                });

                return true;
            }
            catch (System.Exception e)
            {
                this.context.LogError(e);
                return false;
            }
            finally
            {
                this.context.HideWaitProgress();
            }
        }

        /// <summary>
        /// Default and any unlisted mode share one address. Custom uses the caller's URL as given,
        /// which is empty when none was passed.
        /// </summary>
        private static string GetBaseURL(BitwardenHostMode hostMode, string customUrl = "") =>
            hostMode switch
            {
                BitwardenHostMode.Default => "https://vault.bitwarden.com",
                BitwardenHostMode.EU => "https://vault.bitwarden.eu",
                BitwardenHostMode.Custom => customUrl,
                _ => "https://vault.bitwarden.com"
            };

        /// <summary>
        /// Keeps only Base32 alphabet characters. Lowercase ASCII letters are shifted to uppercase
        /// by subtracting 32, and uppercase letters and digits 2 to 7 pass unchanged. Everything
        /// else is dropped, including spaces, dashes, '=' padding and the digits 0, 1, 8 and 9.
        /// </summary>
        private static string KeepOnlyBase32UpperNoPadding(string s)
        {
            var sb = new StringBuilder(s.Length);

            foreach (var c in s)
            {
                if (c >= 'a' && c <= 'z')
                {
                    sb.Append((char)(c - 32)); // to upper
                }
                else if ((c >= 'A' && c <= 'Z') ||
                (c >= '2' && c <= '7'))
                {
                    sb.Append(c);
                }
            }

            return sb.ToString();
        }

        private const string OTP_URL_PREFIX = "otpauth://";

        /// <summary>
        /// Case-insensitive. Captures the value of a secret parameter that starts the string or
        /// follows ? or &amp;, up to the next &amp;.
        /// </summary>
        private static readonly Regex SecretParam = new("(?i)(?:^|[?&])secret=([^&]+)", RegexOptions.Compiled);

        private readonly IBitwardenManagerExecutionContext context;
    }
}
