/*
 * The kinds of session tool, from command lines and scripts to macros and queries; SSHCommandLine
 * has its own descriptor.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public enum SessionToolConnectionType
    {
        CommandLine,
        Template,
        PSExec,
        PowerShell,
        PowerShellLocal,
        VBScript,
        Macro,
        JitbitMacroRecorder,
        AutoIT,
        AutoHotKey,
        Wasp,
        WMI,
        DatabaseQuery,
        AppleScript,
        SSHCommandLine
    }
}
