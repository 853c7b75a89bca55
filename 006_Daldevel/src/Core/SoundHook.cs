namespace Core
{
    /// <summary>
    /// Where the sound of an RDP session plays; each value is the one an RDP file writes as "audiomode:i:".
    /// </summary>
    public enum SoundHook
    {
        BringToThisComputer = 0,
        LeaveAtRemoteComputer = 1,
        DoNotPlay = 2
    }
}
