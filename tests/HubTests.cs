using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Daldevel.Cloud.ApiWrapper.Models;
using Daldevel.Cryptography;
using Daldevel.Hub.Clients;
using Daldevel.Hub.Core;
using Daldevel.Hub.Core.Authentication;
using Daldevel.Hub.Core.Entities;
using Daldevel.Picky;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.Server.ApiWrapper.Models.Gateway;
using Newtonsoft.Json;
using Stubs;
using Pam = Daldevel.Server.Managers.Pam.Enums;

namespace Daldevel.Tests
{
    // One class: the Hub's sign-ins are kept in LucidAuthenticationManager's static list (one user name per test).
    public class HubTests : IDisposable
    {
        readonly HubServer server = new() { AccessToken = "access", RefreshToken = "refresh" };
        readonly byte[] hubKey = Managed.GenerateKey();
        readonly Guid vaultId = Guid.NewGuid();

        public void Dispose() => server.Dispose();

        // A signed-in user whose key opens the hub key that the Hub hands out at pre-login.
        LucidAuthenticationInformation SignIn(string user, bool enabled = true, string accessToken = "access")
        {
            var device = Managed.GenerateKeyPair();
            var userKeys = Managed.GenerateKeyPair();
            var info = new LucidAuthenticationInformation
            {
                CurrentUserEmail = user, Authority = server.Authority, ClientID = "rdm", AccessToken = accessToken, RefreshToken = "refresh", KeyPair = device,
                EncryptedUserPrivateKey = Convert.ToBase64String(Managed.EncryptAsymmetric(userKeys.PrivateKey, device.PublicKey, null)).TrimEnd('=').Replace('+', '-').Replace('/', '_')
            };
            LucidAuthenticationManager.LucidAuthenticationInformations.Add(info);
            server.Documents["api/version"] = "\"2024.3.1\"";
            server.Documents["api/authentication/pre-login"] = JsonConvert.SerializeObject(new AuthenticationResult
            {
                AuthenticatedUser = new User { IsEnabled = enabled },
                EncryptedHubKey = Convert.ToBase64String(Managed.EncryptAsymmetric(hubKey, userKeys.PublicKey, null))
            });
            return info;
        }

        // An entry stored in the vault, with its keys served to the user.
        Entry Store(HubClient client, Connection connection)
        {
            var entry = HubClientUtils.ConvertConnectionToEntry(client, [], connection, vaultId.ToString(), hubKey, isNew: true);
            var path = $"api/v1/vaults/{vaultId}/entries";
            server.Documents[path] = JsonConvert.SerializeObject(new[] { entry });
            var keys = JsonConvert.SerializeObject(new EntryKeys { PasswordKey = entry.Metadata.PasswordKey, SensitiveKey = entry.Metadata.SensitiveKey });
            server.Documents[$"{path}/{entry.Id}/password-key"] = keys;
            server.Documents[$"{path}/{entry.Id}/sensitive-key"] = keys;
            return entry;
        }

        static Connection Server01() => new() { Name = "server01", ConnectionType = ConnectionType.RDPConfigured, HostPassword = "s3cret", MetaInformation = { CustomField1Value = "PIN 1234", CustomField1Hidden = true } };

        [Fact]
        public async Task ConnectsAndListsAVaultsEntriesWithTheirPasswordsDecrypted()
        {
            SignIn("alice@example.test");
            var response = await HubAuthenticationManager.ConnectToHub(server.Url, "alice@example.test", "2025.1");
            Assert.True(response.isSuccess, response.ErrorMessage);
            Assert.Equal(hubKey, response.HubKey);
            Assert.Equal(HubAuthenticationManager.GetHubHash(hubKey), server.LastHeaders["hub-hash"]);
            Assert.Equal("2025.1", server.LastHeaders["hub-platform-version"]);

            HubClientUtils.HubBusinessDataSourceService = new HubBusinessDataSourceService();
            var entry = Store(response.HubClient, Server01());
            Assert.Equal(vaultId.ToString(), HubClientUtils.HubBusinessDataSourceService.RepositoryID);
            Assert.DoesNotContain("s3cret", Managed.DecryptWithKeyAsUtf8String(entry.Data, hubKey));
            Assert.DoesNotContain("PIN 1234", Managed.DecryptWithKeyAsUtf8String(entry.Data, hubKey));
            server.Documents["api/v1/users/me"] = "{}";
            server.Documents["api/v3/vaults"] = JsonConvert.SerializeObject(new[]
            {
                new Vault { Id = vaultId, Type = VaultType.Shared }, new Vault { Type = VaultType.Shared, State = VaultState.Archived }, new Vault { Type = VaultType.Personal }
            });

            var (vaults, error) = HubClientUtils.GetVaults(response.HubClient, new Version(2024, 3));
            var connection = Assert.Single(HubClientUtils.GetConnectionsFromHubVault(response.HubClient, hubKey, Assert.Single(vaults).Id));
            HubClientUtils.ResolvePasswords(response.HubClient, connection);
            Assert.Null(connection.MetaInformation.CustomField1Value);
            HubClientUtils.ResolveSensitives(response.HubClient, connection);

            Assert.Null(error);
            Assert.Equal(("server01", "s3cret", "PIN 1234", entry.Id), (connection.Name, connection.HostPassword, connection.MetaInformation.CustomField1Value, connection.ID));
        }

        [Theory]
        [InlineData("nobody@example.test", "2024.3.1", true, "Could not find lucid authentication")]
        [InlineData("bob@example.test", "2019.2.0", true, "Your daldevel password hub version is outdated please use migrator to upgrade")]
        [InlineData("carol@example.test", "2024.3.1", false, "Access denied")]
        public async Task ConnectingIsRefusedWithoutASignInOnAnOutdatedHubOrForADisabledUser(string user, string version, bool enabled, string error)
        {
            SignIn(user == "nobody@example.test" ? "dave@example.test" : user, enabled);
            server.Documents["api/version"] = JsonConvert.SerializeObject(version);

            var response = await HubAuthenticationManager.ConnectToHub(server.Url, user, "2025.1");

            Assert.False(response.isSuccess);
            Assert.Equal(error, response.ErrorMessage);
        }

        [Fact]
        public async Task A401RefreshesTheTokenOnceAndRetries()
        {
            var info = SignIn("erin@example.test", accessToken: "expired");
            var client = HubAuthenticationManager.InitHubClient(server.Url, "erin@example.test", "2025.1");

            Assert.Equal("2024.3.1", await client.GetVersionAsync());
            Assert.Equal(1, server.TokenRequests);
            Assert.Equal((server.AccessToken, server.RefreshToken), (info.AccessToken, info.RefreshToken));

            info.AccessToken = "expired again";
            server.RefreshToken = "revoked";
            var refused = await Assert.ThrowsAsync<ApiException>(client.GetVersionAsync);
            Assert.Equal((401, 1, "expired again"), (refused.StatusCode, server.TokenRequests, info.AccessToken));
        }

        [Theory]
        [InlineData(403, "17", false, false)]
        [InlineData(423, "", false, true)]
        [InlineData(200, "", true, false)]
        public async Task ABasicEntryTellsWhetherItsPasswordMayBeSeenIsAwaitingApprovalOrMustBeCheckedIn(int status, string body, bool canView, bool checkin)
        {
            SignIn($"frank{status}@example.test");
            var client = (await HubAuthenticationManager.ConnectToHub(server.Url, $"frank{status}@example.test", "2025.1")).HubClient;
            var entry = Store(client, Server01());
            entry.AggregatedUserPermissions = new EntryPermissions { ViewPassword = true, ExecuteEntries = true };
            server.Documents[$"api/v1/vaults/{vaultId}/entries"] = JsonConvert.SerializeObject(new[] { entry });
            var user = Guid.NewGuid();
            server.Documents[$"api/v1/vaults/{vaultId}/entries/{entry.Id}/checkout-approval-requests"] = JsonConvert.SerializeObject(new[]
            {
                new CheckoutApprovalRequest { Status = CheckoutApprovalRequestStatus.Pending, Audit = new Audit { CreatedBy = user } }
            });
            if (status != 200)
                server.Failures[$"api/v1/vaults/{vaultId}/entries/{entry.Id}/password-key"] = (status, body);

            var result = HubClientUtils.GetBasicConnectionFromHubVault(client, hubKey, vaultId, entry.Id, isPam: true, userID: user);

            Assert.Equal("server01", result.Connection.Name);
            Assert.Equal((canView, canView, !checkin, checkin), (result.HasPermissionToViewSensitives, result.CanExecute, result.HasPendingApprovalRequest, result.NeedCheckinInfo));
            Assert.Equal(canView ? "PIN 1234" : null, result.Connection.MetaInformation.CustomField1Value);
        }

        [Fact]
        public void AUsersVaultPermissionIsTheHighestOfItsOwnAndItsGroupsRoles()
        {
            var user = Guid.NewGuid();
            var group = new Hub.Group { Id = Guid.NewGuid(), UserIds = [user] };
            var other = new Hub.Group { Id = Guid.NewGuid() };
            var vault = new Vault { VaultPermissions = new VaultPermissions() };
            vault.VaultPermissions.Users[user.ToString()] = VaultPermissionRole.Reader;
            vault.VaultPermissions.Groups[group.Id.ToString()] = VaultPermissionRole.Manager;
            vault.VaultPermissions.Groups[other.Id.ToString()] = VaultPermissionRole.Owner;

            Assert.Equal(VaultPermissionRole.Manager, HubClientUtils.GetUserVaultPermission(user.ToString(), [group, other], vault).Role);
            Assert.Null(HubClientUtils.GetUserVaultPermission(Guid.NewGuid().ToString(), [group], vault));
        }

        [Fact]
        public void GatewaySettingsAndGatewaysAreEncryptedThenDecrypted()
        {
            var key = PrivateKey.GenerateRsa(2048);
            var settings = new HubDecryptedGatewaySettings { PublicKey = HubGatewayUtils.GenerateGatewayPublicKeyData(key), PrivateKey = "-----BEGIN PRIVATE KEY-----" };
            var encrypted = HubGatewayUtils.EncryptGatewaySettings(settings, hubKey);
            Assert.DoesNotContain("PRIVATE", encrypted.EncryptedPrivateKey);
            Assert.Equal(settings.PrivateKey, HubGatewayUtils.DecryptGatewaySettings(encrypted, hubKey).PrivateKey);
            Assert.StartsWith("-----BEGIN PUBLIC KEY-----", Encoding.UTF8.GetString(Convert.FromBase64String(settings.PublicKey.Substring(1))));

            var decrypted = new HubDecryptedGateway { Metadata = new GatewayMetadata { Name = "gw1", PublicKeyId = "k1" }, Gateway = new DaldevelGateway { Host = "https://127.0.0.1:7171" }, Settings = settings };
            var gateway = HubGatewayUtils.EncryptGateway(decrypted, hubKey, isNew: true);
            var back = HubGatewayUtils.DecryptGateway(gateway, hubKey);
            Assert.Equal((gateway.Id, "gw1", "k1", "https://127.0.0.1:7171"), (back.Gateway.ID, back.Gateway.Name, back.Gateway.PublicKeyId, back.Gateway.Host));
            Assert.Equal(settings.PrivateKey, Managed.DecryptWithKeyAsUtf8String(gateway.Metadata.EncryptedPrivateKey, hubKey));

            var token = HubGatewayUtils.CreateConfiguration(back.Gateway, key, GatewayAccessScope.SessionsRead).AccessToken.Split('.');
            using var rsa = RSA.Create();
            rsa.ImportFromPem(Encoding.UTF8.GetString(key.ToPublicKey().ToPem().ToData()));
            Assert.True(rsa.VerifyData(Encoding.ASCII.GetBytes(token[0] + "." + token[1]), System.Buffers.Text.Base64Url.DecodeFromChars(token[2]), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
            Assert.Contains($"\"jet_gw_id\":\"{gateway.Id}\",\"scope\":\"gateway.sessions.read\"", Encoding.UTF8.GetString(System.Buffers.Text.Base64Url.DecodeFromChars(token[1])));
            Assert.Empty(HubGatewayUtils.CreateConfiguration(back.Gateway, key, null).AccessToken);

            // The gateway's certificate: trusted, but another host's name is refused unless it is the one the gateway pins.
            using var certificateKey = RSA.Create(2048);
            using var certificate = new CertificateRequest("CN=elsewhere.test", certificateKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
            using var chain = new X509Chain();
            chain.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
            chain.ChainPolicy.CustomTrustStore.Add(certificate);
            var validate = HubGatewayUtils.CreateConfiguration(back.Gateway, key, null).RemoteCertificateValidationCallback;
            Assert.True(validate(null, certificate, chain, System.Net.Security.SslPolicyErrors.None));
            Assert.False(validate(null, certificate, chain, System.Net.Security.SslPolicyErrors.RemoteCertificateNameMismatch));
            back.Gateway.CertificateThumbprint = certificate.Thumbprint;
            Assert.True(validate(null, certificate, chain, System.Net.Security.SslPolicyErrors.RemoteCertificateNameMismatch));
        }

        [Fact]
        public void PamPoliciesAndTemplatesMapBothWays()
        {
            var policy = new AccountLifecyclePolicy
            {
                ID = Guid.NewGuid().ToString(), Name = "Rotate", IsDefault = true,
                CheckInAction = new PamCheckInActionInfo { Actions = [Pam.PamCheckInAction.ResetPassword], Mode = Pam.PamCheckInActionMode.Custom },
                Heartbeat = new PamHeartbeatInfo { ScheduleMode = Pam.HeartbeatScheduleMode.Recurring, ScheduleFrequencyUnit = RemoteDesktopManager.HeartbeatFrequencyUnit.Days, ScheduleFrequency = 2 },
                PasswordReset = new PamPasswordResetInfo { ScheduleMode = Pam.ResetPasswordScheduleMode.Once, ScheduleAtDateTime = new DateTime(2026, 1, 2, 3, 4, 5) },
                Propagation = new PamPropagationInfo { Mode = Pam.PropagationResolutionMode.Automatic, ScriptConfigurationIds = ["s1"] },
                PasswordTemplate = new PamPasswordTemplateInfo { Mode = RemoteDesktopManager.PasswordTemplateMode.Custom, TemplateID = "t1" }
            };
            var back = HubClientUtils.ToAccountLifecyclePolicy(HubClientUtils.FromAccountLifecyclePolicy(policy));
            Assert.Equal(JsonConvert.SerializeObject(policy), JsonConvert.SerializeObject(back));

            var checkout = HubClientUtils.ToRDMModel(new Hub.Clients.PamCheckoutPolicy { Name = "Elevation", CheckoutMode = Hub.Clients.PamCheckoutMode.MandatoryOnElevationOnly, CheckoutTime = 60 });
            Assert.Equal((Pam.PamCheckoutMode.None, 60), (checkout.CheckoutMode, checkout.CheckoutTime));
            Assert.Equal(Hub.Clients.CheckoutReasonMode.Mandatory, HubClientUtils.ToHubModel(new Server.Pam.Dto.PamCheckoutPolicy { CheckoutReasonMode = Pam.CheckoutReasonMode.Mandatory }).CheckoutReasonMode);

            var jit = HubClientUtils.ToHubPamSshJitTemplate(new() { ID = Guid.NewGuid().ToString(), Name = "sudo", IsDefault = true }, hubKey);
            Assert.Equal(("sudo", true, jit.Id.ToString()), (HubClientUtils.ToSshJitTemplate(jit, hubKey).Name, jit.Metadata.IsDefault, HubClientUtils.ToSshJitTemplate(jit, hubKey).ID));
            var script = HubClientUtils.ConvertPamScriptTemplateToHubPamScriptTemplate(new PamScriptTemplate { Name = "reset" }, hubKey);
            Assert.Equal("reset", HubClientUtils.ConvertPamScriptTemplateDataToPamScriptTemplate(script.Data, hubKey).Name);
            var identity = HubClientUtils.ConvertPamProviderTemplateToPamAnyIdentityTemplate(new() { Name = "linux" }, hubKey);
            Assert.Equal(("linux", true), (HubClientUtils.ConvertPamAnyIdentityTemplateDataToPamProviderTemplate(identity.Data, hubKey).Template.Name, HubClientUtils.ConvertPamAnyIdentityTemplateDataToPamProviderTemplate(identity.Data, hubKey).UpdateToAuthenticationFormat));
            Assert.False(HubClientUtils.ConvertPamAnyIdentityTemplateDataToPamProviderTemplate("{\"Name\":\"plain\"}", hubKey).UpdateToAuthenticationFormat);
        }

        [Fact]
        public void PolicyOfAnEntryIsFoundByItsIdOrTheDefaultOne()
        {
            var id = Guid.NewGuid();
            var policies = new Dictionary<Guid, AccountLifecyclePolicy> { [id] = new() { Name = "own" }, [Guid.NewGuid()] = new() { Name = "default", IsDefault = true } };

            Assert.True(HubClientUtils.TryGetPolicyFromConnection(new Connection { PAM = { PolicyID = id.ToString() } }, policies, out var own));
            Assert.True(HubClientUtils.TryGetPolicyFromConnection(new Connection { PAM = { PolicyID = "14acd411-cada-4abd-b424-9a993df98374" } }, policies, out var fallback));
            Assert.False(HubClientUtils.TryGetPolicyFromConnection(new Connection { PAM = { PolicyID = Guid.NewGuid().ToString() } }, policies, out _));
            Assert.Equal(("own", "default"), (own.Name, fallback.Name));
        }

        [Fact]
        public async Task ATaskIsPolledUntilItEnds()
        {
            SignIn("grace@example.test");
            var client = HubAuthenticationManager.InitHubClient(server.Url, "grace@example.test", "2025.1");

            var status = await HubClientUtils.PollTaskResult(client, new PAMTask { Id = Guid.NewGuid(), VaultId = vaultId, Status = PAMTaskStatus.Succeeded }, t => "cancelled", t => t.Status.ToString(), CancellationToken.None);

            Assert.Equal("Succeeded", status);
        }

        [Fact]
        public async Task ThePasswordHubUrlsComeFromTheSignedInCloudAccount()
        {
            Environment.SetEnvironmentVariable("RDM_CLOUD_URL", server.Url + "api/");
            SignIn("heidi@example.test");
            server.Documents["api/user-services"] = "{\"Data\":[{\"Url\":\"https://hub.example.test\"}]}";

            var (services, error) = await HubClientUtils.GetPasswordHubUrls("heidi@example.test", DaldevelEnvironment.Production);
            var (none, noError) = await HubClientUtils.GetPasswordHubUrls("nobody@example.test", DaldevelEnvironment.Production);

            Assert.Equal("https://hub.example.test", Assert.Single(services).Url);
            Assert.Equal(((UserService[])null, (Exception)null, (Exception)null), (none, noError, error));
        }

        [Fact]
        public void AnInvitationCarriesTheHubKeyUnderItsOwnKey()
        {
            var invitation = new Invitation();
            HubClientUtils.EncryptInvitation(invitation, hubKey);

            Assert.Equal(hubKey, Managed.Decrypt(Convert.FromBase64String(invitation.EncryptedHubKey), Convert.FromBase64String(invitation.InvitationKey)));
        }
    }
}
