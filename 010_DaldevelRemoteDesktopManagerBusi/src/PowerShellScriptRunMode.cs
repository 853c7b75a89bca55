/*
 * How a PowerShell entry's script runs; Default is the zero value.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public enum PowerShellScriptRunMode
    {
        Default,
        OpenSelectedWithHost
    }
}
