namespace RemoteDesktopManager.AddOn
{
    /// <summary>
    /// What OpenVPN asks for: the user's password, or the password of the private key.
    /// </summary>
    public enum OpenVPNCredentialTypes
    {
        Password,

        PrivateKeyPassword
    }
}
