namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The PowerShell part of an entry.
    /// </summary>
    public class PowerShellConnection
    {
        public PowerShellScriptRunMode ScriptRunMode { get; set; }
    }
}
