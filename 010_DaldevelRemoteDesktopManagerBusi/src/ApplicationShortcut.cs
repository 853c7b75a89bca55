namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The user's setting of one menu shortcut, kept in the options.
    /// </summary>
    public class ApplicationShortcut
    {
        public ApplicationShortcutMode Mode { get; set; }

        public string Name { get; set; }

        public string KeyEquivalent { get; set; }

        public uint ModifierMask { get; set; }
    }
}
