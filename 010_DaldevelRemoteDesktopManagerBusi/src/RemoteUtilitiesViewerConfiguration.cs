namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings of a Remote Utilities Viewer session: the connection and the mode it opens in.
    /// </summary>
    public class RemoteUtilitiesViewerConfiguration : BaseAddOnConfiguration<RemoteUtilitiesViewerConfiguration>
    {
        /// <summary>
        /// The tool of the viewer that the connection opens.
        /// </summary>
        public enum ConnectionModeType
        {
            FullControl,

            ViewOnly,

            FileTransfer,

            Telnet,

            PowerOff,

            Restart,

            SwitchOff,

            Lock,

            ExecuteCommandLine,

            TaskManager,

            DeviceManager,

            RegistryEditor,

            ScreenRecord,

            WebCamera,

            Chat,

            AudioVideoChat,

            SendMessage,

            Rdp
        }

        public ConnectionModeType ConnectionMode { get; set; }

        public string ConnectionHost { get; set; }

        public string ConnectionName { get; set; }

        public string ConnectionPort { get; set; }

        public bool IsCreate { get; set; }

        public string Password { get; set; }
    }
}
