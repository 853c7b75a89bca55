// Stand-in for macOS's CoreServices file-system events (host): an FSEventStream that reports the changes under
// its paths, watched with .NET's own FileSystemWatcher. Only the members that the project's files call.
using Foundation;

namespace CoreServices
{
	[Flags]
	public enum FSEventStreamCreateFlags : uint
	{
		None = 0,
		FileEvents = 0x10
	}

	[Flags]
	public enum FSEventStreamEventFlags : uint
	{
		ItemCreated = 0x100,
		ItemRemoved = 0x200,
		ItemRenamed = 0x800,
		ItemModified = 0x1000,
		ItemFinderInfoMod = 0x2000,
		ItemXattrMod = 0x8000
	}

	public struct FSEvent
	{
		public string Path { get; set; }

		public FSEventStreamEventFlags Flags { get; set; }
	}

	public class FSEventStreamEventsArgs : EventArgs
	{
		public FSEventStreamEventsArgs(FSEvent[] events) => Events = events;

		public FSEvent[] Events { get; }
	}

	public class FSEventStream : IDisposable
	{
		readonly List<System.IO.FileSystemWatcher> watchers = new();

		/// <summary>
		/// Latency and flags are ignored in this stub, unlike FSEvents, which batches changes over
		/// the latency. Each watcher notification is raised at once as a batch of one event.
		/// </summary>
		public FSEventStream(string[] pathsToWatch, TimeSpan latency, FSEventStreamCreateFlags flags)
		{
			foreach (var path in pathsToWatch) {
				var watcher = new System.IO.FileSystemWatcher(path) { IncludeSubdirectories = true };
				watcher.Created += (s, e) => Raise(e.FullPath, FSEventStreamEventFlags.ItemCreated);
				watcher.Deleted += (s, e) => Raise(e.FullPath, FSEventStreamEventFlags.ItemRemoved);
				watcher.Changed += (s, e) => Raise(e.FullPath, FSEventStreamEventFlags.ItemModified);
				watcher.Renamed += (s, e) => Raise(e.FullPath, FSEventStreamEventFlags.ItemRenamed);
				watchers.Add(watcher);
			}
		}

		public event EventHandler<FSEventStreamEventsArgs> Events;

		void Raise(string path, FSEventStreamEventFlags flags) => Events?.Invoke(this, new FSEventStreamEventsArgs(new[] { new FSEvent { Path = path, Flags = flags } }));

		public void ScheduleWithRunLoop(NSRunLoop runLoop)
		{
		}

		public void Start() => watchers.ForEach(w => w.EnableRaisingEvents = true);

		public void Stop() => watchers.ForEach(w => w.EnableRaisingEvents = false);

		public void Invalidate() => Stop();

		public void Dispose() => watchers.ForEach(w => w.Dispose());
	}
}
