namespace RemoteDesktopManager.AddOn
{
    /// <summary>
    /// The credentials sent to OpenVPN when it asks for them, and how long it is waited for.
    /// </summary>
    public class OpenVPNCredentialsParameters
    {
        public string Password { get; set; }

        public int Timeout { get; set; }

        public OpenVPNCredentialTypes Type { get; set; }

        public string UserName { get; set; }
    }
}
