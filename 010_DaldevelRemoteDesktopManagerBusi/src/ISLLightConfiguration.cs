namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings of an ISL Light session: a session code asked for, or a computer connected to.
    /// </summary>
    public class ISLLightConfiguration : BaseAddOnConfiguration<ISLLightConfiguration>
    {
        /// <summary>
        /// Asks for a session code, or connects to a computer.
        /// </summary>
        public enum ISLConnectMode
        {
            GetCode,

            ConnectTo
        }

        public ISLConnectMode ConnectMode { get; set; }

        public bool AutomaticallyClose { get; set; }

        public string ComputerName { get; set; }

        public string ComputerPassword { get; set; }

        public string ComputerPasswordEncrypted { get; set; }

        public string ComputerUID { get; set; }

        public string OtherParameters { get; set; }

        public bool OverrideProxyServerAddress { get; set; }

        public string Password { get; set; }

        public bool PromptComputerPassword { get; set; }

        public string ServerAddress { get; set; }

        public bool UseComputerNameAsSearchString { get; set; }

        public string UserName { get; set; }
    }
}
