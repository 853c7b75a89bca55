/*
 * Turns the Bitwarden vault held by BitwardenManager into credential connections and keeps
 * existing ones in step with it. ValidatePreSyncParameters authenticates and caches the vault.
 * CreateConnections then filters its accounts, builds one credential per account with group paths
 * derived from organization, collection and folder, and adds physical group connections unless
 * virtual groups are used. On later runs UpdateFields copies changed Bitwarden values onto matched
 * connections, and ExecuteAfterMismatchAction handles group connections. Collections and
 * organizations resolve only while the manager holds a vault, so authentication has to come first.
 */
using System.Text;
using Daldevel.RemoteDesktopManager.Business.Entities;
using Daldevel.RemoteDesktopManager.Properties;
using PasswordManagerAccess.Bitwarden;
using Daldevel.Utils;

namespace Daldevel.RemoteDesktopManager.Business.Synchronizers
{
    public partial class BitwardenSynchronizer : SynchronizerBase
    {
        public BitwardenSynchronizer(IBitwardenSynchronizerExecutionContext bitwardenSynchronizerExecutionContext)
            : base(bitwardenSynchronizerExecutionContext, SyncConnectionType.Bitwarden)
        {
            this.bitwardenSynchronizerExecutionContext = bitwardenSynchronizerExecutionContext;
            // The manager shares this synchronizer's context, which serves both as the
            // synchronizer context and the manager context.
            this.BitwardenManager = new BitwardenManager(this.bitwardenSynchronizerExecutionContext);
        }

        public BitwardenManager BitwardenManager { get; init; }

        /// <summary>
        /// Seven synchronized fields, none of them used for matching.
        /// </summary>
        public override SyncField[] FieldsToSynchronize => [
            new(SyncConnectionType.Bitwarden, SyncFieldName.BitwardenSessionName, SyncMatchingField.No),
            new(SyncConnectionType.Bitwarden, SyncFieldName.BitwardenHostIP, SyncMatchingField.No),
            new(SyncConnectionType.Bitwarden, SyncFieldName.BitwardenUsername, SyncMatchingField.No),
            new(SyncConnectionType.Bitwarden, SyncFieldName.BitwardenPassword, SyncMatchingField.No),
            new(SyncConnectionType.Bitwarden, SyncFieldName.BitwardenOTPInformation, SyncMatchingField.No),
            new(SyncConnectionType.Bitwarden, SyncFieldName.BitwardenSshPrivateKey, SyncMatchingField.No, false),
            new(SyncConnectionType.Bitwarden, SyncFieldName.BitwardenDescription, SyncMatchingField.No),
        ];

        public override bool SupportIDMatching => true;

        protected override string DebugHeader => "BitwardenSyncDescriptor";

        /// <summary>
        /// Two connections count as the same when their semicolon-separated group lists share at
        /// least one entry ignoring case, and user name and password also match ignoring case. For
        /// example, "Sync\A;Sync\B" and "sync\b" share the second group.
        /// </summary>
        public override bool AlreadyExistsInternal(Connection connectionToCheck, Connection checkAgainstConnection)
        {
            var anyMatchingGroup = checkAgainstConnection.GroupMain.Split(';').Any(g1 =>
                connectionToCheck.GroupMain.Split(';').Any(g2 => string.Equals(g1, g2, StringComparison.OrdinalIgnoreCase)));

            return anyMatchingGroup
                && string.Equals(checkAgainstConnection.HostUserName, connectionToCheck.HostUserName, StringComparison.OrdinalIgnoreCase)
                && string.Equals(checkAgainstConnection.HostPassword, connectionToCheck.HostPassword, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns an empty set when filtering leaves no accounts. Physical group connections are
        /// added for the credential paths unless virtual groups are both requested by the sync and
        /// allowed by the context. The second tuple value is false on every path.
        /// </summary>
        public override (Connection[], bool) CreateConnections(Connection syncConnection)
        {
            LogDebug(nameof(CreateConnections), "Creating connections");
            var accounts = this.FilterAccounts(syncConnection.Sync);
            if (accounts.IsNullOrEmpty())
            {
                return ([], false);
            }

            var result = this.CreateCredentialConnections(syncConnection, accounts);

            if (!syncConnection.Sync.CreateVirtualGroups || !this.Context.AllowVirtualGroups)
            {
                result.AddRange(this.CreatePhysicalGroupConnections(syncConnection, result));
            }

            this.Context.HideProgress();

            return (result.ToArray(), false);
        }

        /// <summary>
        /// Acts only on group connections. Each connection inside the group that this sync created
        /// is added to result. For every other connection the group's own CreationSource is cleared
        /// and the group saved, so a group that also holds other connections stops being marked as
        /// created by this sync.
        /// </summary>
        public override void ExecuteAfterMismatchAction(Connection syncConnection, (Connection, Connection?) connectionFromCreationSource, List<Connection> result)
        {
            if (connectionFromCreationSource.Item1.ConnectionType != ConnectionType.Group)
            {
                return;
            }

            var connectionToDelete = this.Context.GetConnectionsInGroup(connectionFromCreationSource.Item1.Group, false);
            foreach (var connection in connectionToDelete)
            {
                if (connection.CreationSource == syncConnection.IDString)
                {
                    result.Add(connection);
                }
                else
                {
                    connectionFromCreationSource.Item1.CreationSource = string.Empty;
                    this.Context?.SaveConnection(connectionFromCreationSource.Item1);
                }
            }
        }

        /// <summary>
        /// Starts from the base comparison, then checks name, user name, password, description and
        /// OTP settings in turn. Any field that NeedsUpdate flags is written to the matching
        /// connection and makes the result true.
        /// </summary>
        public override bool UpdateFields(Connection syncConnection, Connection matchingConnection, Connection createdConnection, SyncField[] fieldsToSynchronize)
        {
            var anyChange = base.UpdateFields(syncConnection, matchingConnection, createdConnection, fieldsToSynchronize);

            if (NeedsUpdate(matchingConnection, SyncFieldName.BitwardenSessionName, fieldsToSynchronize, createdConnection.Name))
            {
                SetSessionName(matchingConnection, fieldsToSynchronize, createdConnection.Name);
                anyChange = true;
            }

            if (NeedsUpdate(matchingConnection, SyncFieldName.BitwardenUsername, fieldsToSynchronize, createdConnection.HostUserName))
            {
                SetUsername(matchingConnection, fieldsToSynchronize, createdConnection.HostUserName);
                anyChange = true;
            }

            if (NeedsUpdate(matchingConnection, SyncFieldName.BitwardenPassword, fieldsToSynchronize, createdConnection.HostPassword))
            {
                SetPassword(matchingConnection, fieldsToSynchronize, createdConnection.HostPassword);
                anyChange = true;
            }

            if (NeedsUpdate(matchingConnection, SyncFieldName.BitwardenDescription, fieldsToSynchronize, createdConnection.Description))
            {
                SetDescription(matchingConnection, fieldsToSynchronize, createdConnection.Description);
                anyChange = true;
            }

            // OTP settings are compared in the form the context reports for the freshly created
            // connection, not as the raw TOTP string.
            var otpInfo = this.Context.GetConfiguredOTPInfo(createdConnection);
            if (NeedsUpdate(matchingConnection, SyncFieldName.BitwardenOTPInformation, fieldsToSynchronize, otpInfo))
            {
                SetOTPInformation(matchingConnection, fieldsToSynchronize, otpInfo);
                anyChange = true;
            }

            return anyChange;
        }

        /// <summary>
        /// Blocks on the asynchronous authentication. Success also loads the vault from which
        /// CreateCredentialConnections reads collections and organizations.
        /// </summary>
        public override bool ValidatePreSyncParameters(Connection connection)
        {
            return this.BitwardenManager.Authenticate(connection.Sync, connection.Sync.IsSilent).Result;
        }

        /// <summary>
        /// Swaps forward and back slashes in a folder or collection name: "Work/Servers" becomes
        /// "Work\Servers" and "a\b" becomes "a/b". Callers that then replace '/' with '\' turn
        /// every slash into a group level separator.
        /// </summary>
        private static string FormatFolder(string folder)
        {
            var output = new StringBuilder();

            foreach (var c in folder)
            {
                char convertedChar = c switch
                {
                    '/' => '\\',
                    '\\' => '/',
                    _ => c
                };

                output.Append(convertedChar);
            }

            return output.ToString();
        }

        /// <summary>
        /// With no folders and no collection IDs selected, every collection is accepted.
        /// </summary>
        private static bool SyncAll(SyncConnection syncConnection)
        {
            return syncConnection.BitwardenFolders.IsNullOrEmpty()
                && syncConnection.BitwardenCollectionIDs.IsNullOrEmpty();
        }

        /// <summary>
        /// Builds one credential per account from a shared Credential template and reports progress
        /// per account. Accounts without collections go under destination\my-vault name\folder. A
        /// collection qualifies when the manager knows it, it is selected (or all are), and its
        /// organization is known. Each qualifying collection gives the account the path
        /// destination\organization\collection\folder and, if enabled, the collection and
        /// organization names as tags. With a null template no connection is produced.
        /// </summary>
        private List<Connection> CreateCredentialConnections(Connection syncConnection, Account[] accounts)
        {
            var result = new List<Connection>();
            var template = this.CreateTemplate(syncConnection, false, ConnectionType.Credential);

            var totalAccount = accounts.Length;
            var currentAccount = 0;

            foreach (var account in accounts)
            {
                currentAccount++;
                this.Context?.ShowProgress(string.Format(MsgResources.FetchingX, UIResources.lblAccount.ToLower()), currentAccount, totalAccount);

                var tags = new List<string>();
                var groups = new List<string>();
                if (account.CollectionIds.IsNullOrEmpty())
                {
                    var destinationGroupPath = Path.Combine(syncConnection.Sync.DestinationGroup, syncConnection.Sync.BitwardenMyVaultName, FormatFolder(account.Folder)).Replace('/', '\\');

                    groups.Add(destinationGroupPath);
                }
                else
                {
                    var anyCollection = false;

                    foreach (var collectionId in account.CollectionIds)
                    {
                        var collection = this.BitwardenManager.GetCollection(collectionId);

                        if (collection is not null)
                        {
                            if (SyncAll(syncConnection.Sync) || syncConnection.Sync.BitwardenCollectionIDs.Contains(collectionId))
                            {
                                var organization = this.BitwardenManager.GetOrganization(collection.OrganizationId);
                                if (organization is not null)
                                {
                                    anyCollection = true;

                                    var destinationGroupPath = Path.Combine(syncConnection.Sync.DestinationGroup, organization.Name, FormatFolder(collection.Name), FormatFolder(account.Folder)).Replace('/', '\\');
                                    groups.Add(destinationGroupPath);

                                    if (syncConnection.Sync.BitwardenCreateTags)
                                    {
                                        tags.Add(collection.Name);
                                        tags.Add(organization.Name);
                                    }
                                }
                            }
                        }
                    }

                    // Also reached when the manager holds no vault, because GetCollection then
                    // returns null for every ID.
                    if (!anyCollection)
                    {
                        groups.Add(Path.Combine(syncConnection.Sync.DestinationGroup, FormatFolder(account.Folder)));
                    }
                }

                if (template is not null)
                {
                    var newConnection = template.Clone(false, true);

                    // The first group path goes through SetBasicSettings and the rest are appended
                    // with ';'. Two collections give, for example,
                    // "Sync\OrgA\Col1\F;Sync\OrgA\Col2\F".
                    SetBasicSettings(syncConnection, newConnection, account.Name, account.Id, groups.Count < 1 ? string.Empty : groups[0]);

                    if (groups.Count > 1)
                    {
                        for (var i = 1; i < groups.Count; i++)
                        {
                            newConnection.Group += ';' + groups[i];
                        }
                    }

                    var accountFieldsToSynchronize = this.GetFieldsToSynchronize(syncConnection.Sync.Fields);

                    SetUsername(newConnection, accountFieldsToSynchronize, account.Username);
                    SetPassword(newConnection, accountFieldsToSynchronize, account.Password);
                    SetDescription(newConnection, accountFieldsToSynchronize, account.Note);

                    // Only a non-empty extracted key sets OTP information, with a 30-second time
                    // step; otherwise the cloned template's OTP settings stay as they are.
                    var otpKey = BitwardenManager.ExtractSecret(account.Totp);

                    if (!string.IsNullOrEmpty(otpKey))
                    {
                        SetOTPInformation(newConnection, accountFieldsToSynchronize, new() { Key = otpKey.Replace(" ", string.Empty), TimeStep = 30 });
                    }

                    SetUrl(newConnection, accountFieldsToSynchronize, account.Url);

                    foreach (var tag in tags)
                    {
                        this.bitwardenSynchronizerExecutionContext?.AddTag(tag, newConnection);
                    }

                    result.Add(newConnection);
                }
            }

            return result;
        }

        private readonly IBitwardenSynchronizerExecutionContext bitwardenSynchronizerExecutionContext;
    }
}
