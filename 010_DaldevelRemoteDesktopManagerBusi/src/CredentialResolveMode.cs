namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// How far a password is looked for: on the entry only, through the folders it inherits from, or resolved online.
    /// </summary>
    public enum CredentialResolveMode
    {
        Default,
        NoInheritance,
        Resolved,
        Background,
        EmbeddedBrowser,
        JsonMacro,
        Online
    }
}
