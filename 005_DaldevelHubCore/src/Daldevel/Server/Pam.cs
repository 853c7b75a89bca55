/*
 * Server-side copies of the PAM enums and data shapes, spread over four namespaces, with no logic.
 * Each enum takes the values 0, 1, 2 and so on in the order written, matching the Hub's enums of
 * the same meaning except for the checkout mode.
 */
using System;

namespace Daldevel.Server.Managers.Pam.Enums
{
    /// <summary>
    /// Ends at Optional; the Hub's PamCheckoutMode adds MandatoryOnElevationOnly as 3, which has no
    /// value here.
    /// </summary>
    public enum PamCheckoutMode { None, Mandatory, Optional }

    public enum CheckoutReasonMode { None, Optional, Mandatory }

    public enum CheckoutApprovalMode { None, Mandatory }

    public enum AllowCheckoutOwnerAsApproverOptions { Never, Always, WhenNoOtherApprover }

    public enum PamCheckInAction { ResetPassword, LogOffUser }

    public enum PamCheckInActionMode { Default, Custom }

    public enum HeartbeatScheduleMode { Never, Recurring, Once }

    public enum ResetPasswordScheduleMode { Never, Recurring, Once }

    public enum PropagationResolutionMode { None, Automatic, Manual }
}

namespace Daldevel.Server.Pam.Dto
{
    using Daldevel.Server.Managers.Pam.Enums;

    /// <summary>
    /// ID is a nullable Guid, so it may be null here, whereas the Hub's PamCheckoutPolicy.Id is a
    /// non-nullable Guid.
    /// </summary>
    public class PamCheckoutPolicy
    {
        public Guid? ID { get; set; }

        public string Name { get; set; }

        public bool IsDefault { get; set; }

        public PamCheckoutMode CheckoutMode { get; set; }

        public CheckoutReasonMode CheckoutReasonMode { get; set; }

        public CheckoutApprovalMode CheckoutApprovalMode { get; set; }

        public AllowCheckoutOwnerAsApproverOptions AllowCheckoutOwnerAsApprover { get; set; }

        public int CheckoutTime { get; set; }

        public int MaxCheckoutTime { get; set; }
    }
}

namespace Daldevel.Server.Models.Shared.Pam.Dto
{
    public class PamProviderTemplate
    {
        public Guid? Id { get; set; }

        public string Name { get; set; }
    }
}

namespace Daldevel.Server.Powershell.Entities
{
    /// <summary>
    /// A PowerShell script that a PAM task runs (stored as JSON, encrypted).
    /// </summary>
    public class PowershellScriptInfo
    {
    }
}
