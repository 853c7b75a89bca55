namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The member of ApplicationManager.cs that the add-ons call before the whole file comes in (there it asks
    /// ApplicationServices through its P/Invoke); it gives way to that file's.
    /// </summary>
    public static partial class ApplicationManager
    {
        public static bool CheckAssistiveAccessEnabled()
        {
            if (!ApplicationServices.Accessibility.ProcessTrusted)
            {
                Kernel.UIService.ShowWarningMessage("Grant this application access in System Settings > Privacy & Security > Accessibility.");
            }

            return ApplicationServices.Accessibility.ProcessTrusted;
        }
    }
}
