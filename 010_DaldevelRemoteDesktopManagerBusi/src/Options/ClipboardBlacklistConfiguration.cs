namespace Daldevel.RemoteDesktopManager.Business.Options
{
    /// <summary>
    /// A process kept from reading the clipboard, by its name and command line (either left empty matches any).
    /// </summary>
    public class ClipboardBlacklistConfiguration
    {
        public bool Enabled { get; set; } = true;

        public string Description { get; set; }

        public string ProcessName { get; set; }

        public string CommandLine { get; set; }

        public string ProcessNameDisplay => string.IsNullOrEmpty(this.ProcessName) ? "*" : this.ProcessName;

        public string CommandLineDisplay => string.IsNullOrEmpty(this.CommandLine) ? "*" : this.CommandLine;
    }
}
