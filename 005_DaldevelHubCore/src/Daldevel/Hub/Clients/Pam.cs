/*
 * Plain data shapes for the Hub's PAM API: tasks, checkout and lifecycle policies, stored
 * templates and discovery settings, along with the enums they use. PamAccountLifecyclePolicy
 * groups one configuration per lifecycle concern (check-in, heartbeat, password reset, password
 * template and propagation), and HubPamAccountLifecyclePolicy wraps one of them under a Guid and a
 * name. The Hub* template and risk classes pair fields kept in clear with a Data string. HubClient
 * sends and reads PAMTask as JSON. No class holds logic, and each enum takes the values 0, 1, 2
 * and so on in the order written.
 */
using System;
using System.Collections.Generic;

namespace Daldevel.Hub.Clients
{
    /// <summary>
    /// A PAM account (the file that names it imports it; no member is called).
    /// </summary>
    public class Account
    {
    }

    /// <summary>
    /// How a PAM account is checked in (the file that names it imports it; no member is called).
    /// </summary>
    public class AccountCheckinParameters
    {
    }

    /// <summary>
    /// HubClient.PostPAMTaskAsync builds its URL from VaultId, so VaultId must be set before
    /// posting; GetTaskByIdAsync reads the task back from the Hub, Status included.
    /// </summary>
    public class PAMTask
    {
        public Guid Id { get; set; }

        public Guid VaultId { get; set; }

        public PAMTaskStatus Status { get; set; }
    }

    /// <summary>
    /// CheckoutTime and MaxCheckoutTime are plain ints with no unit stated here, and nothing in the
    /// class keeps CheckoutTime at or below MaxCheckoutTime.
    /// </summary>
    public class PamCheckoutPolicy
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public bool IsDefault { get; set; }

        public PamCheckoutMode CheckoutMode { get; set; }

        public CheckoutReasonMode CheckoutReasonMode { get; set; }

        public CheckoutApprovalMode CheckoutApprovalMode { get; set; }

        public AllowCheckoutOwnerAsApproverOptions AllowCheckoutOwnerAsApprover { get; set; }

        public int CheckoutTime { get; set; }

        public int MaxCheckoutTime { get; set; }
    }

    /// <summary>
    /// Id here is a Guid, while the wrapped Data keeps its own Id as a string; they are separate
    /// fields and nothing in this class ties them together.
    /// </summary>
    public class HubPamAccountLifecyclePolicy
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public PamAccountLifecyclePolicy Data { get; set; }
    }

    public class PamAccountLifecyclePolicy
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public bool IsBuiltIn { get; set; }

        public bool IsDefault { get; set; }

        public PamCheckInActionConfiguration CheckInAction { get; set; }

        public PAMHeartbeatConfiguration Heartbeat { get; set; }

        public PamResetPasswordConfiguration ResetPassword { get; set; }

        public PamPasswordTemplateConfiguration PasswordTemplate { get; set; }

        public PamPropagationConfiguration Propagation { get; set; }
    }

    public class PamCheckInActionConfiguration
    {
        public CheckInAction[] Actions { get; set; }

        public CheckInActionMode Mode { get; set; }
    }

    /// <summary>
    /// Frequency is a bare count whose unit is FrequencyUnit. ScheduleAtDateTime is a string, not a
    /// DateTime, so its format is left to whatever code fills it.
    /// </summary>
    public class PAMHeartbeatConfiguration
    {
        public HeartbeatScheduleMode Mode { get; set; }

        public HeartbeatFrequencyUnit FrequencyUnit { get; set; }

        public int Frequency { get; set; }

        public string ScheduleAtDateTime { get; set; }
    }

    /// <summary>
    /// Its frequency units differ from the heartbeat's: Months exists here and Minutes does not, so
    /// the two unit enums cannot be cast into each other by value.
    /// </summary>
    public class PamResetPasswordConfiguration
    {
        public ResetPasswordScheduleMode ScheduleMode { get; set; }

        public PamResetPasswordFrequencyUnit ScheduleFrequencyUnit { get; set; }

        public int ScheduleFrequency { get; set; }

        public string ScheduleAtDateTime { get; set; }
    }

    public class PamPasswordTemplateConfiguration
    {
        public PasswordTemplateMode Mode { get; set; }

        public string TemplateID { get; set; }
    }

    /// <summary>
    /// ScriptConfigurationIds has no initializer, so it stays null until it is set or deserialized.
    /// </summary>
    public class PamPropagationConfiguration
    {
        public PropagationResolutionMode ResolutionMode { get; set; }

        public ICollection<string> ScriptConfigurationIds { get; set; }
    }

    /// <summary>
    /// A template or setting stored encrypted: Data is the JSON of the app's object, encrypted under the hub key.
    /// </summary>
    public class HubPamAnyIdentityTemplate
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Data { get; set; }
    }

    public class HubPamScriptTemplate
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Data { get; set; }
    }

    public class HubScriptInfo
    {
        public string Data { get; set; }
    }

    /// <summary>
    /// Unlike the other template classes, its name and default flag sit in Metadata rather than
    /// beside Data.
    /// </summary>
    public class HubPamSshJitTemplate
    {
        public Guid Id { get; set; }

        public string Data { get; set; }

        public PamSshJitTemplateMetadata Metadata { get; set; }
    }

    public class PamSshJitTemplateMetadata
    {
        public string Name { get; set; }

        public bool IsDefault { get; set; }
    }

    /// <summary>
    /// Metadata keeps ProviderType, IsActive and IsBuiltIn apart from Data, so they can be read
    /// without touching Data.
    /// </summary>
    public class HubPamPrivilegedAccessRisk
    {
        public Guid Id { get; set; }

        public string Data { get; set; }

        public HubPamPrivilegedAccessRiskMetadata Metadata { get; set; }
    }

    public class HubPamPrivilegedAccessRiskMetadata
    {
        public string Name { get; set; }

        public PAMConnectionType ProviderType { get; set; }

        public bool IsActive { get; set; }

        public bool IsBuiltIn { get; set; }
    }

    /// <summary>
    /// Uses the Hub's own AzureSearchMode and AWSCredentialMode. These are distinct from the
    /// Server's enums of the same names, although their values are listed in the same order.
    /// </summary>
    public class PAMAccountDiscoveryConfiguration
    {
        public List<string> Groups { get; set; }

        public List<string> Roles { get; set; }

        public AzureSearchMode AzureSearchMode { get; set; }

        public AWSCredentialMode AwsCredentialMode { get; set; }

        /// <summary>The domain containers, each encrypted under the hub key.</summary>
        public List<string> EncryptedDomainContainers { get; set; }

        public bool IgnoreSystemUsers { get; set; }
    }

    public enum PAMTaskStatus { Requested, InProgress, Succeeded, Failed, Cancelled }

    /// <summary>
    /// MandatoryOnElevationOnly is 3 here, and the Server's PamCheckoutMode has no value of that
    /// name; it stops at Optional (2).
    /// </summary>
    public enum PamCheckoutMode { None, Mandatory, Optional, MandatoryOnElevationOnly }

    public enum CheckoutReasonMode { None, Optional, Mandatory }

    public enum CheckoutApprovalMode { None, Mandatory }

    public enum AllowCheckoutOwnerAsApproverOptions { Never, Always, WhenNoOtherApprover }

    public enum CheckInAction { ResetPassword, LogOffUser }

    public enum CheckInActionMode { Default, Custom }

    public enum HeartbeatScheduleMode { Never, Recurring, Once }

    public enum HeartbeatFrequencyUnit { Minutes, Hours, Days, Weeks }

    public enum ResetPasswordScheduleMode { Never, Recurring, Once }

    public enum PamResetPasswordFrequencyUnit { Hours, Days, Weeks, Months }

    public enum PasswordTemplateMode { Default, Custom }

    public enum PropagationResolutionMode { None, Automatic, Manual }

    public enum AzureSearchMode { UsersAndGroups, Users, Groups }

    public enum AWSCredentialMode { CurrentUserStore, AccessKey }

    /// <summary>
    /// Serves as HubPamPrivilegedAccessRiskMetadata.ProviderType; Local is 0 and SSH is 4.
    /// </summary>
    public enum PAMConnectionType { Local, Domain, AzureAD, Database, SSH }
}
