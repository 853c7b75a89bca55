/*
 * Carries the options a connection editor opens with: the connection, the edit mode and method,
 * and switches for the new, template, default-credential, privileged and private-key modes and for
 * the visible panes.
 */
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class ConnectionEditorParameters : IConnectionEditorParameters
    {
        /// <summary>
        /// Shows the general tab and sidebar, sets ConnectionEditMode to All and sets every other
        /// listed flag to false. Connection, ConnectionEditMethod and IsGlobalProvider keep their
        /// type defaults.
        /// </summary>
        public ConnectionEditorParameters()
        {
            CanChangeType = false;
            ConnectionEditMode = ConnectionEditMode.All;
            IsMyDefaultPrivateKeyMode = false;
            IsNew = false;
            IsTemplate = false;
            LocalTemplate = false;
            ShowGeneralTab = true;
            ShowSidebar = true;
            IsMyDefaultCredentialsMode = false;
            IsMyPrivilegedCredentialsMode = false;
        }

        public bool CanChangeType { get; set; }
        public Connection Connection { get; set; }
        public ConnectionEditMethod ConnectionEditMethod { get; set; }
        public ConnectionEditMode ConnectionEditMode { get; set; }
        public bool IsGlobalProvider { get; set; }
        public bool IsMyDefaultCredentialsMode { get; set; }
        public bool IsMyDefaultPrivateKeyMode { get; set; }
        public bool IsMyPrivilegedCredentialsMode { get; set; }
        public bool IsNew { get; set; }
        public bool IsTemplate { get; set; }
        public bool LocalTemplate { get; set; }
        public bool ShowGeneralTab { get; set; }
        public bool ShowSidebar { get; set; }
    }
}
