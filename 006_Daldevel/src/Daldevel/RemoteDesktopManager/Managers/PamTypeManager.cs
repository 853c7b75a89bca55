/*
 * Finds and lists the descriptors of privileged-account kinds in the "Pam" family, keyed by the
 * entry's PAM kind.
 */
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The kinds of privileged account.
    /// </summary>
    public static class PamTypeManager
    {
        public static PamTypeDescriptor Find(ConnectionEngine engine, Connection connection) => PamTypeDescriptor.Find("Pam", connection.PAM.PamType);

        /// <summary>
        /// Only the kind is used; the sub-type and template id do not affect the result.
        /// </summary>
        public static PamTypeDescriptor Find(ConnectionEngine engine, PamConnectionType connectionType, string connectionSubType, string anyIdentityTemplateId) => PamTypeDescriptor.Find("Pam", connectionType);

        public static PamTypeDescriptor[] GetDescriptors(ConnectionEngine engine) => Enum.GetValues<PamConnectionType>().Select(pamType => PamTypeDescriptor.Find("Pam", pamType)).ToArray();

    

        /// <summary>
        /// includeDeprecated is not used, so both overloads return the same list.
        /// </summary>
        public static PamTypeDescriptor[] GetDescriptors(ConnectionEngine engine, bool includeDeprecated) => GetDescriptors(engine);
    }
}
