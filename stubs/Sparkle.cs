// Stand-in for the Sparkle update framework (outside code, its macOS binding Daldevel.Sparkle): the shared updater keeps
// its feed address and counts the checks it is asked for (shown, or in the background); it downloads and installs nothing.
// Only the members that the project's files call.
namespace Daldevel.Sparkle
{
	public class SUUpdater : Foundation.NSObject
	{
		public static SUUpdater SharedUpdater { get; } = new SUUpdater();

		public Foundation.NSUrl FeedURL { get; set; }

		public int UpdateChecks { get; private set; }

		public int BackgroundUpdateChecks { get; private set; }

		public void CheckForUpdates(Foundation.NSObject sender)
		{
			UpdateChecks++;
		}

		public void CheckForUpdatesInBackground()
		{
			BackgroundUpdateChecks++;
		}
	}
}
