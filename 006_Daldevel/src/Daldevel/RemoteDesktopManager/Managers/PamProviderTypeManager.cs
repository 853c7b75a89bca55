/*
 * Looks up and lists the descriptors of privileged-account providers, and reads and writes the
 * host user name and password held on an entry.
 */
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The kinds of privileged-account provider; a provider logs on with the account it keeps.
    /// </summary>
    public static class PamProviderTypeManager
    {
        /// <summary>
        /// The kind is read from the entry's PAMProvider in the "PamProvider" family, where
        /// PamTypeManager reads PAM in the "Pam" family.
        /// </summary>
        public static PamTypeDescriptor Find(ConnectionEngine engine, Connection connection) => PamTypeDescriptor.Find("PamProvider", connection.PAMProvider.PamType);

        /// <summary>
        /// An unset value reads as an empty string.
        /// </summary>
        public static string GetHostPassword(ConnectionEngine engine, Connection connection) => connection.HostPassword ?? string.Empty;

        public static string GetHostUserName(ConnectionEngine engine, Connection connection) => connection.HostUserName ?? string.Empty;

        /// <summary>
        /// The value is stored as given, null included, and success is always reported.
        /// </summary>
        public static bool SetHostPassword(ConnectionEngine engine, Connection connection, string password)
        {
            connection.HostPassword = password;
            return true;
        }

        public static void SetHostUserName(ConnectionEngine engine, Connection connection, string userName) => connection.HostUserName = userName;

        public static PamTypeDescriptor Find(ConnectionEngine engine, PamConnectionType connectionType, string connectionSubType, string anyIdentityTemplateId) => PamTypeDescriptor.Find("PamProvider", connectionType);

    

        /// <summary>
        /// This makes one new descriptor per PamConnectionType value; includeDeprecated does not
        /// change the list.
        /// </summary>
        public static PamProviderTypeDescriptor[] GetDescriptors(ConnectionEngine engine, bool includeDeprecated) => Enum.GetValues<PamConnectionType>().Select(t => new PamProviderTypeDescriptor(t)).ToArray();
    }
}
