// Stand-in for macOS's window list and window ordering (host: the window server through CoreGraphics): the windows on
// the screen, front first. This machine has no window server, so the list holds the windows put in it.
namespace CoreGraphics
{
	public class CGWindow
	{
		public string Title { get; set; }

		public bool OnScreen { get; set; }
	}

	public static class CGWindowList
	{
		private static readonly List<CGWindow> windows = new List<CGWindow>();

		public static CGWindow[] Windows
		{
			get
			{
				lock (windows)
					return windows.ToArray();
			}
		}

		public static void Add(CGWindow window)
		{
			lock (windows)
				windows.Add(window);
		}

		public static void BringToFront(CGWindow window)
		{
			lock (windows)
			{
				windows.Remove(window);
				windows.Insert(0, window);
			}
		}
	}
}
