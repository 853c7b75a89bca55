/*
 * Where a new password is propagated: a resolution mode and the IDs of script configurations.
 */
using Daldevel.Server.Managers.Pam.Enums;

namespace Daldevel.RemoteDesktopManager.Business
{
    public class PamPropagationInfo
    {
        public PropagationResolutionMode Mode { get; set; }

        public string[] ScriptConfigurationIds { get; set; }
    }
}
