namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The session-tool part of an entry: the kind of tool, what it runs and the credentials it runs with.
    /// </summary>
    public class ToolConnection
    {
        public bool AlwaysRequireHost { get; set; }

        public string CommandLine { get; set; }

        public string ConnectionSubType { get; set; }

        public SessionToolConnectionType ConnectionType { get; set; }

        public string Domain { get; set; }

        public string Password { get; set; }

        public bool PromptForHost { get; set; }

        public string UserName { get; set; }
    }
}
