namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The kind of connection that ZOC opens.
    /// </summary>
    public enum ZocTerminalMode
    {
        SSH,

        Telnet,

        Serial
    }
}
