namespace Daldevel.Protocols
{
    /// <summary>
    /// The user's answer to a server's unknown fingerprint.
    /// </summary>
    public enum SshServerAuthenticationResponse
    {
        Reject,
        AcceptOnce,
        AcceptAndSave
    }
}
