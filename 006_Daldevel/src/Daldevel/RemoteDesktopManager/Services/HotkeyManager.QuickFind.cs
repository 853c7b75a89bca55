using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Services
{
	public static partial class HotkeyManager
	{
		/// <summary>
		/// The action of the quick-find hotkey: shows the quick-find window, or hides it when it is shown.
		/// </summary>
		private static void ShowOrHideQuickFindWindow()
		{
			UIService.QuickFindWindowVisible = !UIService.QuickFindWindowVisible;
		}
	}
}
