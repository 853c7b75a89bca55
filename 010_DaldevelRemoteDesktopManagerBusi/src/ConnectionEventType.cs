namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What an entry's event does.
    /// </summary>
    public enum ConnectionEventType
    {
        None,
        CommandLine,
        ScriptFile,
        EmbeddedPowerShellScript,
        MessageBox,
        Macro,
        CopyToClipboard
    }
}
