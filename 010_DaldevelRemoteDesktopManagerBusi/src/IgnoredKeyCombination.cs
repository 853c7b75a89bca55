namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A key combination that the app leaves to the remote session: named by its menu item, or by key code and modifiers.
    /// </summary>
    public class IgnoredKeyCombination
    {
        public IgnoredKeyCombination()
        {
        }

        public IgnoredKeyCombination(string menuItem)
        {
            MenuItem = menuItem;
        }

        public IgnoredKeyCombination(int keyCode, ulong modifiers)
        {
            KeyCode = keyCode;
            Modifiers = modifiers;
        }

        public int KeyCode { get; set; }

        public string MenuItem { get; set; }

        public ulong Modifiers { get; set; }

        /// <summary>
        /// Named by the application's menu item, else by its key code and modifiers.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public IgnoredKeyCombinationMode Mode => string.IsNullOrEmpty(MenuItem) ? IgnoredKeyCombinationMode.KeyValues : IgnoredKeyCombinationMode.Application;

        [System.Xml.Serialization.XmlIgnore]
        public uint ModifierMask => (uint)Modifiers;

        /// <summary>
        /// The key of the menu item's shortcut, as ResolveShortcut found it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string ShortcutKeyEquivalent { get; private set; }

        [System.Xml.Serialization.XmlIgnore]
        public uint ShortcutModifierMask { get; private set; }

        /// <summary>
        /// Takes the shortcut that the named menu item has now; a menu item without a shortcut gives none.
        /// </summary>
        public void ResolveShortcut()
        {
            var shortcut = System.Linq.Enumerable.FirstOrDefault(RemoteDesktopManager.Services.ShortcutManager.Shortcuts, s => s.Name == MenuItem);
            var enabled = shortcut != null && shortcut.Mode != ApplicationShortcutMode.Disabled;
            ShortcutKeyEquivalent = enabled ? shortcut.KeyEquivalent : null;
            ShortcutModifierMask = enabled ? (uint)shortcut.ModifierMask : 0;
        }
    }
}
