namespace Core
{
    /// <summary>
    /// What an RDP session does when the server's identity cannot be verified; each value is the one an RDP file
    /// writes as "authentication level:i:".
    /// </summary>
    public enum AuthentificationLevel
    {
        ConnectAndDontWarnMe = 0,
        DontConnect = 1,
        WarnMe = 2,
        NoRequirement = 3
    }
}
