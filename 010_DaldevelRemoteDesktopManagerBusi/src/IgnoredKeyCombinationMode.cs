namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// How an ignored key combination is named: by key code and modifiers, or by the application's menu shortcut.
    /// </summary>
    public enum IgnoredKeyCombinationMode
    {
        KeyValues,
        Application,
    }
}
