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
    }
}
