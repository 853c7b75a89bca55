using Foundation;
using System;
using CoreServices;
using System.IO;
using Daldevel.RemoteDesktopManager;
namespace Daldevel.RemoteDesktopManager.Services
{
	/// <summary>
	/// Monitors the file system for events such as files being created, deleted, or renamed.
	/// </summary>
	public class FileSystemWatcher : IFileSystemWatcher
	{
		private FSEventStream eventStream;
		private NotifyFilters notifyFilter;
		private CoreServices.FSEventStreamEventFlags eventFlags;

		/// <summary>
		/// Occurs when a file or directory matching the specified filters is created, modified or deleted.
		/// </summary>
		public event FileSystemEventHandler Changed;

		public bool EnableRaisingEvents
		{
			get { return eventStream != null; }
			// Any existing stream is torn down first. Setting true again therefore restarts the
			// stream with the current Path and Latency, and setting false only stops it.
			set {
				if (eventStream != null) {
					eventStream.Stop ();
					eventStream.Events -= OnChange;
					eventStream.Invalidate ();
					eventStream.Dispose ();
					eventStream = null;
				}
				
				if (value) {
                    // Path is only required when enabling. A null or empty Path throws at that
                    // point.
                    if (string.IsNullOrEmpty(Path))
                        throw new InvalidOperationException("Invalid property value. Path cannot be null.");
                    eventStream = new FSEventStream(new string[] { Path }, Latency, FSEventStreamCreateFlags.FileEvents);
					eventStream.Events += OnChange;
					// The stream is bound to the calling thread's run loop, so events arrive only
					// while that run loop is running.
					eventStream.ScheduleWithRunLoop (NSRunLoop.Current);
					eventStream.Start ();
				}
			}
		}

        /// <summary>
        /// Gets or sets the filter string, used to determine what type of files were will be watched.
        /// </summary>
        public string Filter { get; set; }

        /// <summary>
        /// Gets or sets the amount of time between the event occurance and the file system event notification.
        /// </summary>
        public TimeSpan Latency { get; set; }

        /// <summary>
        /// Gets or sets the type of file system events to monitor.
        /// </summary>
        public NotifyFilters NotifyFilter {
			get { return notifyFilter; }
			set {
				notifyFilter = value;
				// The flag mask is recomputed on every set. With the default NotifyFilter of 0 the
				// mask is 0, so OnChange drops every event.
				eventFlags = NotifyFiltersToEventFlags (notifyFilter);
			}
		}

        /// <summary>
        /// Gets or sets the path of the directory to watch.
        /// </summary>
        public string Path { get; set; }

		static WatcherChangeTypes EventFlagsToChangeTypes(FSEventStreamEventFlags flags)
		{
			// One stream event can carry several flags. For example, ItemCreated together with
			// ItemModified yields Created | Changed.
			WatcherChangeTypes types = 0;
			
			if ((flags & FSEventStreamEventFlags.ItemModified) == FSEventStreamEventFlags.ItemModified)
				types |= WatcherChangeTypes.Changed;
			if ((flags & FSEventStreamEventFlags.ItemCreated) == FSEventStreamEventFlags.ItemCreated)
				types |= WatcherChangeTypes.Created;
			if ((flags & FSEventStreamEventFlags.ItemRemoved) == FSEventStreamEventFlags.ItemRemoved)
				types |= WatcherChangeTypes.Deleted;
			if ((flags & FSEventStreamEventFlags.ItemRenamed) == FSEventStreamEventFlags.ItemRenamed)
				types |= WatcherChangeTypes.Renamed;
			
			return types;
		}

		static FSEventStreamEventFlags NotifyFiltersToEventFlags (NotifyFilters filters)
		{
			FSEventStreamEventFlags flags = 0;

			if ((filters & NotifyFilters.Attributes) != 0)
				flags |= FSEventStreamEventFlags.ItemXattrMod | FSEventStreamEventFlags.ItemFinderInfoMod;
			if ((filters & NotifyFilters.CreationTime) != 0)
				flags |= FSEventStreamEventFlags.ItemCreated;
			// DirectoryName and FileName map to the same three flags.
			if ((filters & NotifyFilters.DirectoryName) != 0 || (filters & NotifyFilters.FileName) != 0)
				flags |= FSEventStreamEventFlags.ItemRenamed | FSEventStreamEventFlags.ItemCreated | FSEventStreamEventFlags.ItemRemoved;
			if ((filters & NotifyFilters.LastWrite) != 0)
				flags |= CoreServices.FSEventStreamEventFlags.ItemModified;
			
			return flags;
		}
		
		void OnChange (object sender, FSEventStreamEventsArgs args)
		{
			foreach (var evt in args.Events) {
				// An event passes when any of its flags overlaps the mask built from NotifyFilter.
				if ((evt.Flags & eventFlags) == 0)
					continue;
				// Filter is a case-insensitive substring test on the full path, not a wildcard
				// pattern. For example, ".json" matches "/a/b/c.JSON".
				if (!(string.IsNullOrEmpty(Filter) || evt.Path.Contains(Filter, StringComparison.OrdinalIgnoreCase)))
					continue;
				
				Changed?.Invoke (this, new FileSystemEventArgs (EventFlagsToChangeTypes (evt.Flags), System.IO.Path.GetDirectoryName (evt.Path), System.IO.Path.GetFileName (evt.Path)));
			}
		}
	}
}
