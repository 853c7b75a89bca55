/*
 * Moves connections, PAM policies, templates, scripts and risk data between local models and the
 * hub client's models, and wraps the hub's vault, group, task and service queries. Writing a
 * connection goes through ConvertConnectionToEntry, which builds the entry metadata and parent
 * link, then AddConnectionDataToEntry, which resolves the fields under the per-entry keys,
 * re-encrypts them and encrypts the whole serialized connection with the hub key. Reading reverses
 * this: the hub key decrypts entry data, and ResolvePasswords or ResolveSensitives fetch the
 * per-entry keys from the hub when none are passed. Enum values cross between the two model
 * families by name through ToHubEnum and ToRDMEnum. Shared state is the static
 * HubBusinessDataSourceService property and the static Connection.ForceResolveSensitives flag, set
 * only while GetBasicConnectionFromHubVault resolves passwords.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Daldevel.Cloud.ApiWrapper.Models;
using Daldevel.Cryptography;
using Daldevel.Hub.Clients;
using Daldevel.Hub.Core.Authentication;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Entities;
using Daldevel.RemoteDesktopManager.Business.Managers;
using Daldevel.RemoteDesktopManager.Business.Options;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.Server.NetworkDiscovery.Dto;
using Daldevel.Server.Pam.Dto;
using Daldevel.Server.Powershell.Entities;
using Daldevel.Utils;
using Duende.IdentityModel.Client;
using Newtonsoft.Json;
using Account = Daldevel.Hub.Clients.Account;
using AccountCheckinParameters = Daldevel.Hub.Clients.AccountCheckinParameters;
using EntryMetadata = Daldevel.Hub.Clients.EntryMetadata;
using ExtensionUtils = Daldevel.Hub.Core.ExtensionUtils;
using PamCheckoutPolicy = Daldevel.Server.Pam.Dto.PamCheckoutPolicy;
using PamProviderTemplate = Daldevel.Server.Models.Shared.Pam.Dto.PamProviderTemplate;
using SshJitTemplate = Daldevel.RemoteDesktopManager.Business.DVLS.Pam.Entities.Jit.SshJitTemplate;

namespace Daldevel.Hub.Core;

public static class HubClientUtils
{
    /// <summary>
    /// When set, ConvertConnectionToEntry writes the target vault ID into its RepositoryID, so it
    /// holds the vault of the most recent conversion.
    /// </summary>
    public static Entities.HubBusinessDataSourceService HubBusinessDataSourceService { get; set; }

    /// <summary>
    /// Changes the passed connection in place before storing it: on return, its sensitive and
    /// password fields are encrypted with the per-entry keys unless excludeSensitivesOrPasswords is
    /// true, and entry.Data holds the hub-key-encrypted JSON.
    /// </summary>
    public static void AddConnectionDataToEntry(HubClient hubClient, Entry entry, Connection connection, string vaultId, byte[] hubKey, bool excludeSensitivesOrPasswords = false, bool isNew = false)
    {
        // With no client, nothing is written, so entry.Data stays unset.
        if (hubClient == null)
            return;

        connection.RepositoryID = vaultId;
        // Every stored payload carries the default role override and an empty permission list,
        // whatever the connection held before.
        connection.Security.RoleOverride = SecurityRoleOverride.Default;
        connection.Security.Permissions = [];

        // When excluding, fields are serialized as they stand: no per-entry keys are generated or
        // fetched, and the metadata key fields are left untouched.
        if (!excludeSensitivesOrPasswords)
        {
            if (isNew)
            {
                //We need to call ResolveSensitives to make sure there is no sensitive data in the connection
                //This data could have been retrieved in the preset password
                ResolveSensitives(hubClient, connection);
                
                // Fresh random keys are made for a new entry and kept base64-encoded on the entry
                // metadata, so they travel to the hub with the entry; sensitives are encrypted
                // before passwords.
                var sensitiveKey = Managed.GenerateKey();
                connection.EncryptSensitives(sensitiveKey);
                entry.Metadata.SensitiveKey = Convert.ToBase64String(sensitiveKey);

                var passKey = Managed.GenerateKey();
                connection.EncryptPasswords(passKey);
                entry.Metadata.PasswordKey = Convert.ToBase64String(passKey);
            }
            else
            {
                // Guid.Parse throws FormatException when vaultId is not a GUID string. An existing
                // entry keeps the keys the hub already holds: fields are decrypted with them and
                // then re-encrypted with the same keys, so any field that was plain also ends up
                // encrypted.
                var vaultGuid = Guid.Parse(vaultId);
                var connectionPasswordKeys = hubClient.GetEntryPasswordKey(vaultGuid, connection.ID);
                ResolveSensitives(hubClient, connection, connectionPasswordKeys.SensitiveKey);
                // Only the password key is passed, so ResolvePasswords sees an empty sensitive key
                // and fetches both keys from the hub a second time.
                ResolvePasswords(hubClient, connection, connectionPasswordKeys.PasswordKey);

                var sensitiveKey = Cryptography.Utils.DecodeFromBase64(connectionPasswordKeys.SensitiveKey);
                connection.EncryptSensitives(sensitiveKey);
                var passKey = Cryptography.Utils.DecodeFromBase64(connectionPasswordKeys.PasswordKey);
                connection.EncryptPasswords(passKey);
            }
        }

        // excludeThenResolveSensitives is false here and at every other serialize call in this
        // class, so the values already encrypted above are written as they are.
        var data = JsonManager.SaveObjectToString(connection, excludeThenResolveSensitives: false);
        // This is the outer layer: the per-entry-encrypted JSON is encrypted again as a whole with
        // the hub key and stored as base64.
        entry.Data = Managed.EncryptWithKeyAsBase64String(data, hubKey);
    }

    /// <summary>
    /// Decrypts only Connection and AzureSubscription entries and leaves their password and
    /// sensitive fields encrypted; other entry types give null.
    /// </summary>
    public static Connection ConvertBasicEntryToConnection(Entry entry, Guid repositoryID, byte[] hubKey)
    {
        if (entry == null || entry.Data == null || (entry.Metadata.Type != EntryType.Connection && entry.Metadata.Type != EntryType.AzureSubscription))
            return null;

        var data = Managed.DecryptWithKeyAsUtf8String(entry.Data, hubKey);
        var connection = JsonManager.LoadObjectFromString<Connection>(data);

        if (connection == null)
            return null;

        // The hub's entry ID, the version and the vault passed in override whatever the serialized
        // JSON held for these fields.
        connection.RepositoryID = repositoryID.ToString();
        connection.ID = entry.Id;
        connection.Hub.Version = entry.Metadata.Version;

        return connection;
    }

    /// <summary>
    /// Returns null when either the client or the hub key is missing; otherwise builds the metadata
    /// from the connection first and encrypts its data last, because AddConnectionDataToEntry
    /// changes the connection.
    /// </summary>
    public static Entry ConvertConnectionToEntry(HubClient hubClient, List<Connection> allNewPlusAlreadyExistingGroups, Connection connection, string vaultId, byte[] hubKey, bool excludeSensitivesOrPasswords = false, bool isNew = false)
    {
        if (hubClient == null || hubKey == null)
            return null;

        if (HubBusinessDataSourceService != null)
        {
            HubBusinessDataSourceService.RepositoryID = vaultId;
        }

        // The metadata stores both the entry type mapped from the connection type and the raw
        // connection type as an int, plus the hub version carried on the connection.
        var entry = new Entry
        {
            Id = connection.ID,
            Metadata = new EntryMetadata
            {
                Name = connection.Name,
                Type = connection.ConnectionType.ToEntryType(),
                VaultVersion = VaultVersion.Hub,
                ConnectionType = (int)connection.ConnectionType,
                Version = connection.Hub.Version
            }
        };

        // Only Azure subscription entries get a provider ID, taken from the connection's PAM
        // provider ID through ToNullableGuid.
        if (entry.Metadata.Type == EntryType.AzureSubscription)
            entry.Metadata.ProviderId = connection.PAM.ProviderId.ToNullableGuid();

        entry.Metadata.Pam = connection.ToPAMEntryMetada();
        // Session host entries also copy the any-identity template ID and the PAM type from the
        // PAM provider, but only when ToPAMEntryMetada produced PAM metadata.
        if (entry.Metadata.Type == EntryType.AccessManagerSessionHost)
        {
            if (entry.Metadata.Pam != null)
            {
                entry.Metadata.Pam.AnyIdentityTemplateId = connection.PAMProvider.AnyIdentityTemplateID;
                entry.Metadata.Pam.PamType = (int)connection.PAMProvider.PamType;
            }
        }

        // Finds the first group whose path, with trailing backslashes removed, equals the
        // connection's parent path; the comparison is ordinal and case-sensitive. Example: a host
        // with Group "Servers\Prod" matches a group whose Group is "Servers\Prod\". With no match,
        // ParentId stays null.
        var parentGroup = new List<Connection>(allNewPlusAlreadyExistingGroups).Find(c => c.ConnectionType == ConnectionType.Group && c.Group.TrimEnd('\\').Equals(GetParentGroup(connection)));
        entry.Metadata.ParentId = parentGroup?.ID;

        AddConnectionDataToEntry(hubClient, entry, connection, vaultId, hubKey, excludeSensitivesOrPasswords, isNew);
        return entry;
    }

    /// <summary>
    /// Same as ConvertBasicEntryToConnection but with no entry-type filter, so every entry with
    /// data is decrypted and deserialized as a Connection.
    /// </summary>
    public static Connection ConvertEntryToConnection(Entry entry, Guid repositoryID, byte[] hubKey)
    {
        if (entry == null || entry.Data == null)
            return null;

        var data = Managed.DecryptWithKeyAsUtf8String(entry.Data, hubKey);
        var connection = JsonManager.LoadObjectFromString<Connection>(data);

        if (connection == null)
            return null;

        connection.RepositoryID = repositoryID.ToString();
        connection.ID = entry.Id;
        connection.Hub.Version = entry.Metadata.Version;
        return connection;
    }

    /// <summary>
    /// Tries the string as plain JSON first. If that throws, it decrypts with the hub key and
    /// parses again, and only that path sets the second value to true. A failure in the decrypt
    /// path propagates to the caller.
    /// </summary>
    public static (PamProviderTemplate Template, bool UpdateToAuthenticationFormat) ConvertPamAnyIdentityTemplateDataToPamProviderTemplate(string templateString, byte[] hubKey)
    {
        if (string.IsNullOrEmpty(templateString))
            return (null, false);

        try
        {
            return (JsonManager.LoadObjectFromString<PamProviderTemplate>(templateString), false);
        }
        catch (Exception)
        {
            return (JsonManager.LoadObjectFromString<PamProviderTemplate>(Managed.DecryptWithKeyAsUtf8String(templateString, hubKey)), true);
        }
    }

    /// <summary>
    /// A template with no ID gets a new GUID on the hub object only; the serialized template inside
    /// Data keeps its null ID.
    /// </summary>
    public static HubPamAnyIdentityTemplate ConvertPamProviderTemplateToPamAnyIdentityTemplate(PamProviderTemplate template, byte[] hubKey)
    {
        var hubTemplate = new HubPamAnyIdentityTemplate
        {
            Id = template.Id ?? Guid.NewGuid(),
            Name = template.Name,
            Data = Managed.EncryptWithKeyAsBase64String(JsonManager.SaveObjectToString(template, excludeThenResolveSensitives: false), hubKey)
        };
        return hubTemplate;
    }
    
    /// <summary>
    /// Unlike the any-identity template, this data is always decrypted with the hub key; there is
    /// no plain JSON path.
    /// </summary>
    public static PamScriptTemplate ConvertPamScriptTemplateDataToPamScriptTemplate(string templateString, byte[] hubKey)
    {
        if (string.IsNullOrEmpty(templateString))
            return null;

        return JsonManager.LoadObjectFromString<PamScriptTemplate>(Managed.DecryptWithKeyAsUtf8String(templateString, hubKey));
    }

    /// <summary>
    /// Same pattern as the any-identity template: the ID is kept or a new GUID is made, and Data
    /// holds the hub-key-encrypted JSON.
    /// </summary>
    public static HubPamScriptTemplate ConvertPamScriptTemplateToHubPamScriptTemplate(PamScriptTemplate template, byte[] hubKey)
    {
        var hubTemplate = new HubPamScriptTemplate
        {
            Id = template.Id ?? Guid.NewGuid(),
            Name = template.Name,
            Data = Managed.EncryptWithKeyAsBase64String(JsonManager.SaveObjectToString(template, excludeThenResolveSensitives: false), hubKey)
        };
        return hubTemplate;
    }
    
    /// <summary>
    /// A random invitation key encrypts the hub key, and both the key and the ciphertext are
    /// written base64-encoded onto the invitation, so the invitation alone is enough to recover the
    /// hub key.
    /// </summary>
    public static void EncryptInvitation(Invitation invitation, byte[] hubkey)
    {
        var invitationKey = Managed.GenerateKey();
        var encryptedHubKey = Managed.Encrypt(hubkey, invitationKey);
        invitation.InvitationKey = Cryptography.Utils.EncodeToBase64String(invitationKey);
        invitation.EncryptedHubKey = Cryptography.Utils.EncodeToBase64String(encryptedHubKey);
    }

    /// <summary>
    /// Null gives null. The policy's string ID becomes the hub GUID through ToGuid and is also kept
    /// as-is inside Data. The heartbeat, reset, template and propagation helpers turn a null part
    /// into an empty configuration.
    /// </summary>
    public static HubPamAccountLifecyclePolicy FromAccountLifecyclePolicy(AccountLifecyclePolicy policy)
    {
        if (policy == null)
            return null;

        return new HubPamAccountLifecyclePolicy
        {
            Id = policy.ID.ToGuid(),
            Data = new PamAccountLifecyclePolicy
            {
                Id = policy.ID,
                Name = policy.Name,
                IsBuiltIn = policy.IsBuiltIn,
                IsDefault = policy.IsDefault,
                CheckInAction = FromPamCheckInActionInfo(policy.CheckInAction),
                Heartbeat = FromPamHeartbeatInfo(policy.Heartbeat),
                ResetPassword = FromPamPasswordResetInfo(policy.PasswordReset),
                PasswordTemplate = FromPamPasswordTemplateInfo(policy.PasswordTemplate),
                Propagation = FromPamPropagationInfo(policy.Propagation)
            },
        };
    }

    /// <summary>
    /// Loads every entry of the vault and picks the one with the given ID. A missing or
    /// non-connection entry yields all-false with a null connection. The flags then come from
    /// approval requests, from the outcome of resolving passwords, and from the entry's aggregated
    /// permissions.
    /// </summary>
    public static (Connection Connection, bool HasPermissionToViewSensitives, bool CanExecute, bool HasPendingApprovalRequest, bool HasApprovedRequest, bool NeedCheckinInfo) GetBasicConnectionFromHubVault(HubClient hubClient, byte[] hubKey, Guid repositoryID, Guid connectionID, bool isPam = false, Guid? userID = null)
    {
        var hubEntry = hubClient.GetEntries(repositoryID).FirstOrDefault(c => c.Id == connectionID);
        if (hubEntry == null)
            return (null, false, false, false, false, false);

        var connection = ConvertBasicEntryToConnection(hubEntry, repositoryID, hubKey);
        if (connection == null)
            return (null, false, false, false, false, false);
        
        var havePendingRequest = false;
        var haveApprovedRequest = false;
        
        if (isPam && userID.HasValue) // To avoid adding a call when not necessary
        {
            var requestsForEntry = hubClient.GetCheckoutAppprovalRequestsByEntry(repositoryID, hubEntry.Id);
            // The scan stops at the first request by this user that is Pending or Approved, so at
            // most one of the two flags is set, and whichever request comes first in the list
            // decides.
            foreach (var request in requestsForEntry)
            {
                if (request.Status == CheckoutApprovalRequestStatus.Pending && request.Audit.CreatedBy == userID)
                {
                    havePendingRequest = true;
                    break;
                }

                if (request.Status == CheckoutApprovalRequestStatus.Approved && request.Audit.CreatedBy == userID)
                {
                    haveApprovedRequest = true;
                    break;
                }
            }
        }
        
        try
        {
            // The flag is a static on Connection, so it is visible to all code while set; finally
            // clears it even when resolving throws.
            Connection.ForceResolveSensitives = true;
            ResolvePasswords(hubClient, connection);
        }
        catch (ApiException e)
        {
            // A non-numeric response body leaves errorCode at 0. Forbidden with code 17 returns
            // the connection with its passwords still encrypted, no view or execute rights, and
            // the request flags. Locked returns only NeedCheckinInfo true. Any other ApiException
            // is caught and the method carries on to the permission checks.
            int.TryParse(e.Response, out int errorCode);
            
            if (e.StatusCode == (int)HttpStatusCode.Forbidden && errorCode == 17)
            {
                return (connection, false, false, havePendingRequest, haveApprovedRequest, false);
            }
            
            if(e.StatusCode == (int)HttpStatusCode.Locked)
                return (connection, false, false, false, false, true);
        }
        finally
        {
            Connection.ForceResolveSensitives = false;
        }
        
        // Either a permanent or a temporary grant is enough; a null permission object counts as no
        // grant.
        var havePermissionForSensitives = hubEntry.AggregatedUserPermissions?.ViewPassword == true || hubEntry.AggregatedUserTemporaryPermissions?.ViewPassword == true;
        var canExecuteForSensitives = hubEntry.AggregatedUserPermissions?.ExecuteEntries == true || hubEntry.AggregatedUserTemporaryPermissions?.ExecuteEntries == true;
        return (connection, havePermissionForSensitives, canExecuteForSensitives, havePendingRequest, haveApprovedRequest, false);
    }
    
    /// <summary>
    /// Entries that are not connections or Azure subscriptions, or that deserialize to null, are
    /// dropped, so the list can be shorter than the vault.
    /// </summary>
    public static List<Connection> GetBasicConnectionsFromHubVault(HubClient hubClient, byte[] hubKey, Guid repositoryID)
    {
        var hubEntries = hubClient.GetEntries(repositoryID);
        var connections = new List<Connection>();

        foreach (var hubEntry in hubEntries)
        {
            var connection = ConvertBasicEntryToConnection(hubEntry, repositoryID, hubKey);
            if (connection != null)
                connections.Add(connection);
        }

        return connections;
    }

    /// <summary>
    /// A missing client or key gives an empty list rather than null; each returned connection still
    /// has its per-entry fields encrypted.
    /// </summary>
    public static List<Connection> GetConnectionsFromHubVault(HubClient hubClient, byte[] hubKey, Guid repositoryID)
    {
        if (hubClient == null || hubKey == null)
            return new List<Connection>();

        var hubEntries = hubClient.GetEntries(repositoryID);
        var connections = new List<Connection>();

        foreach (var hubEntry in hubEntries)
        {
            var connection = ConvertEntryToConnection(hubEntry, repositoryID, hubKey);
            if (connection != null)
                connections.Add(connection);
        }

        return connections;
    }

    /// <summary>
    /// Passes null through; otherwise copies the hub's groups into an array.
    /// </summary>
    public static Group[] GetGroups(HubClient hubClient, Version serverVersion)
    {
        var groups = hubClient.GetGroups();

        if (groups == null)
            return null;

        return groups.ToArray();
    }

    /// <summary>
    /// A null client returns (null, null), so callers tell "no client" apart from a failure by
    /// whether Error is set. Hub exceptions are returned, not thrown.
    /// </summary>
    public static (Vault[] Vaults, Exception Error) GetPamVaults(HubClient hubClient)
    {
        if (hubClient == null)
            return (null, null);

        try
        {
            // Keeps active vaults that are either enterprise vaults or hold connection secrets;
            // the parentheses make Active apply to both cases.
            var vaults = hubClient.GetVaultsV3().Where(v => (v.Type == VaultType.EnterpriseVault || v.VaultContentType == VaultContentType.ConnectionSecrets) && v.State == VaultState.Active).ToArray();
            return (vaults, null);
        }
        catch (Exception e)
        {
            return (null, e);
        }
    }

    /// <summary>
    /// Returns (null, null) when no access token is found, (null, exception) on any failure, and
    /// otherwise the Data list of the user-services response, which can itself be null.
    /// </summary>
    public static async Task<(UserService[] UserServices, Exception Error)> GetPasswordHubUrls(string username, DaldevelEnvironment daldevelEnvironment, string accessToken = null)
    {
        try
        {
            //Retrieve AccessToken
            accessToken ??= LucidAuthenticationManager.LucidAuthenticationInformations.FirstOrDefault(a => a.CurrentUserEmail == username)?.AccessToken;
            
            if (accessToken == null)
            {
                //Login failure
                return (null, null);
            }
            
            // Responses may arrive gzip or deflate compressed and are decompressed by the handler.
            // An environment variable, when set, replaces the base address built from the
            // environment's domain suffix.
            var httpClientHandler = new HttpClientHandler { AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate };
            var httpClient = HttpUtils.CreateHttpClient(httpClientHandler);
            
            var domainSuffix = daldevelEnvironment.GetCloudDomainSuffix();
            httpClient.BaseAddress = new Uri(Environment.GetEnvironmentVariable("RDM_CLOUD_URL") ?? $"https://cloud.daldevel.{domainSuffix}/api/");
            
            //Verify if user is connected
            var loginJwtMessage = new HttpRequestMessage(HttpMethod.Post, "login/jwt");
            loginJwtMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

            // The login call's reply is a JSON string, so the surrounding double quotes are
            // trimmed before it is used as the tokenId header. Example: the body "abc" with its
            // quotes becomes abc.
            var response = await httpClient.SendAsync(loginJwtMessage);
            var responseString = await response.Content.ReadAsStringAsync();
            var tokenId = responseString.Trim('\"');
            
            httpClient.DefaultRequestHeaders.Add("tokenId", tokenId);
            // The login request set its bearer header on that one message only; this makes the
            // token a default header for the user-services call.
            httpClient.SetBearerToken(accessToken);
            
            using var streamResponse = await httpClient.GetStreamAsync("user-services");
            using var sr = new StreamReader(streamResponse);
            
            var content = await sr.ReadToEndAsync();
            var services = JsonConvert.DeserializeObject<InfoMultipleDataEntity<UserService>>(content);
            var serviceUrls = services?.Data;
            
            return (serviceUrls, null);
        }
        catch (Exception e)
        {
            //Retrieving Urls error
            return (null, e);
        }
    }

    /// <summary>
    /// Returns null when the user has no direct permission on the vault, even if a group grants
    /// access. Otherwise the direct role becomes a permission that is merged with the permission of
    /// each group containing the user that the vault lists. userID must parse as a GUID once any
    /// group is checked, or new Guid throws FormatException.
    /// </summary>
    public static VaultPermission GetUserVaultPermission(string userID, Group[] groups, Vault vault)
    {
        if (!vault.VaultPermissions.Users.TryGetValue(userID, out VaultPermissionRole userVaultPermission))
            return null;

        VaultPermission permission = userVaultPermission;
        foreach (var group in groups)
        {
            if (!group.UserIds.Contains(new Guid(userID)))
                continue;

            if (!vault.VaultPermissions.Groups.ContainsKey(group.Id.ToString()))
                continue;

            // Group permissions are keyed by the group GUID's ToString form, so the dictionary
            // keys must use that same lower-case hyphenated format.
            permission.Merge(vault.VaultPermissions.Groups[group.Id.ToString()]);
        }

        return permission;
    }

    public static (Vault Vault, Exception Error) GetVault(HubClient hubClient, Guid vaultID, Version serverVersion)
    {
        if (hubClient == null)
            return (null, null);

        try
        {
            // The serverVersion argument plays no part; any hub exception comes back in Error.
            return (hubClient.GetVault(vaultID), null);
        }
        catch (Exception e)
        {
            return (null, e);
        }
    }

    public static (Vault[] Vaults, Exception Error) GetVaults(HubClient hubClient, Version serverVersion)
    {
        if (hubClient == null)
            return (null, null);

        try
        {
            // When the current user is known, the result also includes that user's own personal
            // vault, in any state, besides the active shared vaults; && binds tighter than ||,
            // which groups each condition as intended.
            var hubUser = hubClient.GetCurrentUser();
            var vaults = hubClient.GetVaultsV3();
            if (hubUser != null)
                  return (vaults.Where(v => v.Type.IsShared() && v.State == VaultState.Active || (v.Type == VaultType.Personal && v.Id == hubUser.VaultId)).ToArray(), null);
            else
                return (vaults.Where(v => v.Type.IsShared() && v.State == VaultState.Active).ToArray(), null);
        }
        catch (Exception e)
        {
            return (null, e);
        }
    }

    /// <summary>
    /// Uses System.Version ordering, where unset components count as -1: new Version(2,1) against a
    /// sinceVersion of 2.1.0 returns false.
    /// </summary>
    public static bool IsSupportedByServerSince(Version serverVersion, Version sinceVersion)
    {
        return serverVersion >= sinceVersion;
    }

    /// <summary>
    /// Posts the task, then waits 5 seconds before each status check. If the task is still
    /// Requested after the sixth check (about 30 seconds), onCancel decides the result. Otherwise
    /// polling goes on until Failed, Succeeded or Cancelled, or until the token is cancelled, and
    /// onComplete gets the last status. Task.Delay throws when the token is cancelled during a
    /// wait.
    /// </summary>
    public static async Task<T> PollTaskResult<T>(HubClient client, PAMTask task, Func<PAMTask, T> onCancel, Func<PAMTask, T> onComplete, CancellationToken token)
    {
        PAMTask result = await client.PostPAMTaskAsync(task, token);

        int numberOfTry = 0;
        do
        {
            await Task.Delay(5000, token);
            result = await client.GetTaskByIdAsync(result.Id, result.VaultId, token);

            if(++numberOfTry >= 6 && result.Status == PAMTaskStatus.Requested)
                return onCancel(result);

        } while (result.Status != PAMTaskStatus.Failed && result.Status != PAMTaskStatus.Succeeded && result.Status != PAMTaskStatus.Cancelled && !token.IsCancellationRequested);

        return onComplete(result);
    }

    /// <summary>
    /// Does nothing when no password is encrypted. If either key string is missing, both are
    /// fetched from the hub and replace any key that was passed. RepositoryID must be a GUID and
    /// the keys valid base64, or Parse or FromBase64String throws.
    /// </summary>
    public static void ResolvePasswords(HubClient hubClient, Connection connection, string passwordKeyString = null, string sensitiveKeyString = null)
    {
        if (!connection.IsAnyPasswordEncrypted())
            return;

        var vaultGuid = Guid.Parse(connection.RepositoryID);

        //Retrieve key if not available
        if (string.IsNullOrEmpty(passwordKeyString) || string.IsNullOrEmpty(sensitiveKeyString))
        {
            var entryPasswordKeys = hubClient.GetEntryPasswordKey(vaultGuid, connection.ID);
            passwordKeyString = entryPasswordKeys.PasswordKey;
            sensitiveKeyString = entryPasswordKeys.SensitiveKey;
        }

        var passwordKey = Convert.FromBase64String(passwordKeyString);
        var sensitivePasswordKey = Convert.FromBase64String(sensitiveKeyString);
        connection.DecryptPasswords(passwordKey, sensitivePasswordKey);
    }

    /// <summary>
    /// Fetches only the sensitive key, through a separate hub call, and only when something is
    /// encrypted and no key was passed.
    /// </summary>
    public static void ResolveSensitives(HubClient hubClient, Connection connection, string sensitiveKeyString = null)
    {
        if (!connection.IsAnySensitiveEncrypted())
            return;

        var vaultGuid = Guid.Parse(connection.RepositoryID);

        //Retrieve key if not available
        if (string.IsNullOrEmpty(sensitiveKeyString))
        {
            var connectionPasswordKeys = hubClient.GetEntrySensitiveKey(vaultGuid, connection.ID);
            sensitiveKeyString = connectionPasswordKeys.SensitiveKey;
        }

        var sensitiveKey = Convert.FromBase64String(sensitiveKeyString);
        connection.DecryptSensitives(sensitiveKey);
    }

    /// <summary>
    /// A null configuration gives an empty hub configuration. A missing Azure search mode defaults
    /// to UsersAndGroups and a missing AWS mode to CurrentUserStore. Each container is kept plain
    /// in Groups and also encrypted one by one with the hub key.
    /// </summary>
    public static PAMAccountDiscoveryConfiguration ToAccountDiscoveryConfiguration(ScanConfigurationDto configuration, byte[] hubKey)
    {
        if (configuration == null)
            return new PAMAccountDiscoveryConfiguration();

        var hubConfiguration = new PAMAccountDiscoveryConfiguration
        {
            Groups = configuration.Container,
            Roles = configuration.Roles,
            AzureSearchMode = ((Server.ApiWrapper.Models.NetworkDiscovery.Enums.AzureSearchMode?)configuration.AzureSearchMode ?? Server.ApiWrapper.Models.NetworkDiscovery.Enums.AzureSearchMode.UsersAndGroups).ToHubEnum<AzureSearchMode>(),
            AwsCredentialMode = configuration.AWSCredentialMode?.ToHubEnum<global::Daldevel.Hub.Clients.AWSCredentialMode>() ?? global::Daldevel.Hub.Clients.AWSCredentialMode.CurrentUserStore,
            EncryptedDomainContainers = configuration.Container?.Select(container => Managed.EncryptWithKeyAsBase64String(container, hubKey)).ToList(),
            IgnoreSystemUsers = configuration.ScanOptions is not null && configuration.ScanOptions.GetValueOrDefault("idMin", "0") == 1000.ToString(),
        };
        return hubConfiguration;
    }

    public static AccountLifecyclePolicy ToAccountLifecyclePolicy(HubPamAccountLifecyclePolicy policy)
    {
        if (policy == null)
            return null;

        var policyName = policy.Data.Name;
        if (policy.Data.IsBuiltIn)
        {
            // Built-in policies look up a display name in the resources by the outer policy Name;
            // an empty result keeps Data.Name.
            var fallbackValue = Server.ApiWrapper.Models.Resolver.ResourcesResolver.GetValueFromKey(policy.Name);
            if (!string.IsNullOrEmpty(fallbackValue))
            {
                policyName = fallbackValue;
            }
        }
        return new AccountLifecyclePolicy
        {
            ID = policy.Id.ToString(),
            Name = policyName,
            IsBuiltIn = policy.Data.IsBuiltIn,
            IsDefault = policy.Data.IsDefault,
            CheckInAction = ToPamCheckInActionInfo(policy.Data.CheckInAction),
            Heartbeat = ToPamHeartbeatInfo(policy.Data.Heartbeat),
            PasswordReset = ToPamPasswordResetInfo(policy.Data.ResetPassword),
            PasswordTemplate = ToPamPasswordTemplateInfo(policy.Data.PasswordTemplate),
            Propagation = ToPamPropagationInfo(policy.Data.Propagation)
        };
    }
    
    /// <summary>
    /// Maps by the value's ToString text, case-sensitively, so the target enum needs a member of
    /// the same name; Enum.TryParse also accepts a numeric string. Text that doesn't parse throws
    /// NotImplementedException, and a null value throws before parsing.
    /// </summary>
    public static T ToHubEnum<T>(this object value)
    {
        if (Enum.TryParse(typeof(T), value.ToString(), out var result))
            return (T)result;
        
        throw new NotImplementedException();
    }

    public static global::Daldevel.Hub.Clients.PamCheckoutPolicy ToHubModel(PamCheckoutPolicy policy)
    {
        if (policy == null)
            return null;

        return new global::Daldevel.Hub.Clients.PamCheckoutPolicy
        {
            // A policy with no ID gets Guid.Empty on the hub model.
            Id = policy.ID.GetValueOrDefault(Guid.Empty),
            Name = policy.Name,
            IsDefault = policy.IsDefault,
            CheckoutMode = policy.CheckoutMode.ToHubEnum<PamCheckoutMode>(),
            CheckoutReasonMode = policy.CheckoutReasonMode.ToHubEnum<CheckoutReasonMode>(),
            CheckoutApprovalMode = policy.CheckoutApprovalMode.ToHubEnum<CheckoutApprovalMode>(),
            AllowCheckoutOwnerAsApprover = policy.AllowCheckoutOwnerAsApprover.ToHubEnum<AllowCheckoutOwnerAsApproverOptions>(),
            CheckoutTime = policy.CheckoutTime,
            MaxCheckoutTime = policy.MaxCheckoutTime,
        };
    }

    /// <summary>
    /// Wraps the script info as hub-key-encrypted JSON; no ID or metadata is set.
    /// </summary>
    public static HubScriptInfo ToHubScriptInfo(PowershellScriptInfo info, byte[] hubKey)
    {
        return new HubScriptInfo
        {
            Data = Managed.EncryptWithKeyAsBase64String(
                JsonManager.SaveObjectToString(info, excludeThenResolveSensitives: false),
                hubKey)
        };
    }
    
    /// <summary>
    /// Works like ToHubEnum, except that a hub checkout mode printed as MandatoryOnElevationOnly,
    /// or as the number 3, is first replaced by None, so it maps to the target's None member.
    /// </summary>
    public static T ToRDMEnum<T>(this object value)
    {
        if (value is global::Daldevel.Hub.Clients.PamCheckoutMode)
        {
            if (value.ToString() == "MandatoryOnElevationOnly" || value.ToString() == ((int)3).ToString())
            {
                value = global::Daldevel.Hub.Clients.PamCheckoutMode.None;
            }
        }

        if (Enum.TryParse(typeof(T), value.ToString(), out var result))
            return (T)result;

        throw new NotImplementedException();
    }

    /// <summary>
    /// The attribute tells nullable analysis that the result is non-null whenever hubPolicy is
    /// non-null, matching the early return below.
    /// </summary>
    [return: NotNullIfNotNull(nameof(hubPolicy))]
    public static PamCheckoutPolicy ToRDMModel(global::Daldevel.Hub.Clients.PamCheckoutPolicy hubPolicy)
    {
        if (hubPolicy == null)
            return null;
        
        return new PamCheckoutPolicy
        {
            ID = hubPolicy.Id,
            Name = hubPolicy.Name,
            IsDefault = hubPolicy.IsDefault,
            CheckoutMode = hubPolicy.CheckoutMode.ToRDMEnum<Server.Managers.Pam.Enums.PamCheckoutMode>(),
            CheckoutReasonMode = hubPolicy.CheckoutReasonMode.ToRDMEnum<Server.Managers.Pam.Enums.CheckoutReasonMode>(),
            CheckoutApprovalMode = hubPolicy.CheckoutApprovalMode.ToRDMEnum<Server.Managers.Pam.Enums.CheckoutApprovalMode>(),
            AllowCheckoutOwnerAsApprover = hubPolicy.AllowCheckoutOwnerAsApprover.ToRDMEnum<Server.Managers.Pam.Enums.AllowCheckoutOwnerAsApproverOptions>(),
            CheckoutTime = hubPolicy.CheckoutTime,
            MaxCheckoutTime = hubPolicy.MaxCheckoutTime
        };
    }
    
    /// <summary>
    /// Decrypts with the hub key and deserializes; a null info throws.
    /// </summary>
    public static PowershellScriptInfo ToScriptInfo(HubScriptInfo info, byte[] hubKey)
    {
        return JsonManager.LoadObjectFromString<PowershellScriptInfo>(Managed.DecryptWithKeyAsUtf8String(info.Data, hubKey));
    }

    /// <summary>
    /// The hub's ID and IsDefault flag override the decrypted template's values; a template that
    /// deserializes to null is returned as null.
    /// </summary>
    public static SshJitTemplate ToSshJitTemplate(HubPamSshJitTemplate encrypted, byte[] hubKey)
    {
        var template = JsonManager.LoadObjectFromString<SshJitTemplate>(Managed.DecryptWithKeyAsUtf8String(encrypted.Data, hubKey));
        if (template != null)
        {
            template.ID = encrypted.Id.ToString();
            template.IsDefault = encrypted.Metadata.IsDefault;
        }
        
        return template;
    }

    /// <summary>
    /// Name and IsDefault are copied into plain metadata next to the encrypted data; ToGuid
    /// converts the string ID.
    /// </summary>
    public static HubPamSshJitTemplate ToHubPamSshJitTemplate(SshJitTemplate template, byte[] hubKey)
    {
        return new HubPamSshJitTemplate
        {
            Id = template.ID.ToGuid(),
            Data = Managed.EncryptWithKeyAsBase64String(JsonManager.SaveObjectToString(template, excludeThenResolveSensitives: false), hubKey),
            Metadata = new PamSshJitTemplateMetadata
            {
                IsDefault = template.IsDefault,
                Name = template.Name
            }
        };
    }

    /// <summary>
    /// Null input or empty data gives null; otherwise the hub ID replaces the ID inside the
    /// decrypted JSON.
    /// </summary>
    public static PamPrivilegedAccessRiskInfo ToPrivilegedAccessRiskInfo(HubPamPrivilegedAccessRisk encrypted, byte[] hubKey)
    {
        if (encrypted == null || string.IsNullOrEmpty(encrypted.Data))
            return null;

        var riskInfo = JsonManager.LoadObjectFromString<PamPrivilegedAccessRiskInfo>(Managed.DecryptWithKeyAsUtf8String(encrypted.Data, hubKey));
        if (riskInfo != null)
            riskInfo.ID = encrypted.Id;
        
        return riskInfo;
    }
    
    /// <summary>
    /// Hub metadata is always written as active and not built-in, whatever the risk info holds.
    /// </summary>
    public static HubPamPrivilegedAccessRisk ToHubPamPrivilegedAccessRisk(PamPrivilegedAccessRiskInfo riskInfo, PamConnectionType providerType, byte[] hubKey)
    {
        return new HubPamPrivilegedAccessRisk
        {
            Id = riskInfo.ID,
            Data = Managed.EncryptWithKeyAsBase64String(JsonManager.SaveObjectToString(riskInfo, excludeThenResolveSensitives: false), hubKey),
            Metadata = new HubPamPrivilegedAccessRiskMetadata
            {
                Name = riskInfo.Name,
                ProviderType = providerType.ToHubEnum<PAMConnectionType>(),
                IsActive = true,
                IsBuiltIn = false,
            }
        };
    }
    
    /// <summary>
    /// Returns false for a null connection, for an ID that is missing, unparsable or not in the
    /// dictionary, and for the fixed ID when no policy is flagged as default.
    /// </summary>
    public static bool TryGetPolicyFromConnection(Connection connection, Dictionary<Guid, AccountLifecyclePolicy> policies, out AccountLifecyclePolicy matchingPolicy)
    {
        matchingPolicy = null;
        
        if (connection is null)
            return false;

        var policyID = connection.GetPamAccountLifecyclePolicy().PolicyID;
        // The string pattern is an ordinal, case-sensitive match, so an upper-case form of this
        // GUID skips this branch and goes to the key lookup. Here the policy is not looked up by
        // key: the first value with IsDefault true wins.
        if (policyID is "14acd411-cada-4abd-b424-9a993df98374") // Default policy
        {
            matchingPolicy = policies.Values.FirstOrDefault(v => v.IsDefault == true);
            return matchingPolicy is not null;
        }
        
        if (!string.IsNullOrEmpty(policyID) && Guid.TryParse(policyID, out var policyGuid) && policies.TryGetValue(policyGuid, out var policy))
        {
            matchingPolicy = policy;
            return true;
        }
        
        return false;
    }
    
    /// <summary>
    /// A null Actions array maps to an empty array through OrEmpty; each action and the mode are
    /// mapped by name.
    /// </summary>
    private static PamCheckInActionConfiguration FromPamCheckInActionInfo(PamCheckInActionInfo info)
    {
        return new PamCheckInActionConfiguration
        {
            Actions = info.Actions.OrEmpty().Select(a => a.ToHubEnum<CheckInAction>()).ToArray(),
            Mode = info.Mode.ToHubEnum<CheckInActionMode>(),
        };
    }

    /// <summary>
    /// A null info gives an empty configuration. The schedule date is sent as text in the current
    /// culture, which ToPamHeartbeatInfo parses back.
    /// </summary>
    private static PAMHeartbeatConfiguration FromPamHeartbeatInfo(PamHeartbeatInfo info)
    {
        if (info == null)
            return new PAMHeartbeatConfiguration();

        var configuration = new PAMHeartbeatConfiguration()
        {
            Mode = info.ScheduleMode.ToHubEnum<HeartbeatScheduleMode>(),
            FrequencyUnit = info.ScheduleFrequencyUnit.ToHubEnum<global::Daldevel.Hub.Clients.HeartbeatFrequencyUnit>(),
            Frequency = info.ScheduleFrequency,
            ScheduleAtDateTime = info.ScheduleAtDateTime?.ToString(),
        };
        
        return configuration;
    }

    /// <summary>
    /// Same shape as the heartbeat conversion: null gives an empty configuration and the date
    /// becomes culture-formatted text.
    /// </summary>
    private static PamResetPasswordConfiguration FromPamPasswordResetInfo(PamPasswordResetInfo info)
    {
        if (info == null)
            return new PamResetPasswordConfiguration();

        var configuration = new PamResetPasswordConfiguration()
        {
            ScheduleMode = info.ScheduleMode.ToHubEnum<ResetPasswordScheduleMode>(),
            ScheduleFrequencyUnit = info.ScheduleFrequencyUnit.ToHubEnum<global::Daldevel.Hub.Clients.PamResetPasswordFrequencyUnit>(),
            ScheduleFrequency = info.ScheduleFrequency,
            ScheduleAtDateTime = info.ScheduleAtDateTime?.ToString(),
        };
        
        return configuration;
    }

    /// <summary>
    /// Null gives an empty configuration; the template ID is copied unchanged.
    /// </summary>
    private static PamPasswordTemplateConfiguration FromPamPasswordTemplateInfo(PamPasswordTemplateInfo info)
    {
        if (info == null)
            return new PamPasswordTemplateConfiguration();

        return new PamPasswordTemplateConfiguration()
        {
            Mode = info.Mode.ToHubEnum<global::Daldevel.Hub.Clients.PasswordTemplateMode>(),
            TemplateID = info.TemplateID,
        };
    }

    /// <summary>
    /// Null gives an empty configuration; the mode is mapped by name through ToRDMEnum.
    /// </summary>
    private static PamPropagationConfiguration FromPamPropagationInfo(PamPropagationInfo info)
    {
        if (info == null)
            return new PamPropagationConfiguration();

        return new PamPropagationConfiguration()
        {
            ResolutionMode = info.Mode.ToRDMEnum<PropagationResolutionMode>(),
            ScriptConfigurationIds = info.ScriptConfigurationIds,
        };
    }

    /// <summary>
    /// A non-group returns its own folder path; a group returns its parent's path with trailing
    /// backslashes removed. Example: a group with ParentGroupName "Servers\" yields "Servers".
    /// </summary>
    private static string GetParentGroup(Connection connection)
    {
        return connection.ConnectionType != ConnectionType.Group ? connection.Group : connection.ParentGroupName.TrimEnd('\\');
    }
    
    /// <summary>
    /// A null configuration gives empty info; actions are mapped by name and a null list becomes
    /// empty.
    /// </summary>
    private static PamCheckInActionInfo ToPamCheckInActionInfo(PamCheckInActionConfiguration configuration)
    {
        if (configuration == null)
            return new PamCheckInActionInfo();

        return new PamCheckInActionInfo()
        {
            Actions = configuration.Actions.OrEmpty().Select(a => a.ToRDMEnum<Server.Managers.Pam.Enums.PamCheckInAction>()).ToArray(),
            Mode = configuration.Mode.ToHubEnum<Server.Managers.Pam.Enums.PamCheckInActionMode>(),
        };
    }

    private static PamHeartbeatInfo ToPamHeartbeatInfo(PAMHeartbeatConfiguration configuration)
    {
        if (configuration == null)
            return new PamHeartbeatInfo();

        // A failed parse leaves DateTime.MinValue, which is used only when the text is non-empty:
        // "abc" becomes MinValue, while empty text becomes null.
        DateTime.TryParse(configuration.ScheduleAtDateTime, out var scheduleAtDateTime);
        
        return new PamHeartbeatInfo()
        {
            ScheduleMode = configuration.Mode.ToRDMEnum<Server.Managers.Pam.Enums.HeartbeatScheduleMode>(),
            ScheduleFrequencyUnit = configuration.FrequencyUnit.ToRDMEnum<RemoteDesktopManager.HeartbeatFrequencyUnit>(),
            ScheduleFrequency = configuration.Frequency,
            ScheduleAtDateTime = string.IsNullOrEmpty(configuration.ScheduleAtDateTime) ? null : scheduleAtDateTime,
        };
    }

    /// <summary>
    /// Same date handling as the heartbeat: empty text gives null and unparsable text gives
    /// DateTime.MinValue.
    /// </summary>
    private static PamPasswordResetInfo ToPamPasswordResetInfo(PamResetPasswordConfiguration configuration)
    {
        if (configuration == null)
            return new PamPasswordResetInfo();

        DateTime.TryParse(configuration.ScheduleAtDateTime, out var scheduleAtDateTime);
        
        return new PamPasswordResetInfo()
        {
            ScheduleMode = configuration.ScheduleMode.ToRDMEnum<Server.Managers.Pam.Enums.ResetPasswordScheduleMode>(),
            ScheduleFrequencyUnit = configuration.ScheduleFrequencyUnit.ToRDMEnum<RemoteDesktopManager.PamResetPasswordFrequencyUnit>(),
            ScheduleFrequency = configuration.ScheduleFrequency,
            ScheduleAtDateTime = string.IsNullOrEmpty(configuration.ScheduleAtDateTime) ? null : scheduleAtDateTime,
        };
    }

    /// <summary>
    /// Null gives empty info; the mode is mapped by name.
    /// </summary>
    private static PamPasswordTemplateInfo ToPamPasswordTemplateInfo(PamPasswordTemplateConfiguration configuration)
    {
        if (configuration == null)
            return new PamPasswordTemplateInfo();

        return new PamPasswordTemplateInfo()
        {
            Mode = configuration.Mode.ToRDMEnum<RemoteDesktopManager.PasswordTemplateMode>(),
            TemplateID = configuration.TemplateID
        };
    }

    /// <summary>
    /// Null gives empty info; null script IDs become an empty array.
    /// </summary>
    private static PamPropagationInfo ToPamPropagationInfo(PamPropagationConfiguration configuration)
    {
        if (configuration == null)
            return new PamPropagationInfo();

        return new PamPropagationInfo()
        {
            Mode = configuration.ResolutionMode.ToRDMEnum<Server.Managers.Pam.Enums.PropagationResolutionMode>(),
            ScriptConfigurationIds = configuration.ScriptConfigurationIds.OrEmpty().ToArray()
        };
    }

	/// <summary>
	/// The first pass replaces an object whose only key is "string" with its array, allowing one
	/// level of nested brackets: {"a":{"string":["x","y"]}} becomes {"a":["x","y"]}. The second
	/// pass turns {"string":"x"} into ["x"] and keeps escaped characters. Neither pattern allows
	/// whitespace, so {"string": "x"} is left unchanged.
	/// </summary>
	public static string FixMalformedStringArraysInJson(string json)
	{
		// 1. Convert {"string":["ID1","ID2"]} to ["ID1","ID2"]
		json = Regex.Replace(json,
			@"\{""string"":(\[(?:[^\[\]]|\[(?:[^\[\]])*\])*\])\}",
			"$1"
		);

		// 2. Convert {"string":"ID1"} to ["ID1"]
		json = Regex.Replace(json,
			@"\{""string"":""((?:[^""\\]|\\.)*)""\}",
			"[\"$1\"]"
		);

		return json;
	}

}
