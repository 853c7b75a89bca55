namespace Core
{
    /// <summary>
    /// Where the Windows key combinations of an RDP session go; each value is the one an RDP file writes as
    /// "keyboardhook:i:".
    /// </summary>
    public enum KeyboardHook
    {
        OnTheLocalComputer = 0,
        OnTheRemoteComputer = 1,
        InFullScreenMode = 2
    }
}
