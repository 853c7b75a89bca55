// Stand-in for macOS's Foundation timers (host): NSTimer. Plain: a scheduled timer calls its action after its interval
// (again and again when it repeats) on a thread of the pool, as the run loop would on the main thread.
// Only the members that the project's files call.
namespace Foundation
{
	public class NSTimer : NSObject
	{
		Timer timer;

		public static NSTimer CreateScheduledTimer(double seconds, bool repeats, Action<NSTimer> action)
		{
			var result = new NSTimer();
			var interval = TimeSpan.FromSeconds(seconds);
			result.timer = new Timer(_ => action(result), null, interval, repeats ? interval : Timeout.InfiniteTimeSpan);
			return result;
		}
	}
}
