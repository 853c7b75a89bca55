namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The kind of an entry.
    /// </summary>
    public enum ConnectionType
    {
        Credential,
        Note,
        PasswordEchoNet,
        Web,
        Group,
        RDPConfigured,
        SSHShell,
        PAM,
        Contact,
        Skype,
        MacroTool,
        Document,
        VirtualGroup,
        SynchronizerGroup,
        Synchronizer,
        RDP,
        VMRC,
        Putty,
        DaldevelSshTerminal,
        DaldevelTelnetTerminal,
        DaldevelSerialTerminal
    }
}
