using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Times a block of code and writes its duration to the debug log when the block ends.
    /// </summary>
    public static class DebugStopwatchManager
    {
        public static IDisposable Create([CallerMemberName] string name = null)
        {
            return new DebugStopwatch(name);
        }

        private sealed class DebugStopwatch(string name) : IDisposable
        {
            private readonly Stopwatch stopwatch = Stopwatch.StartNew();

            public void Dispose()
            {
                LogManager.LogDebug($"{name}: {stopwatch.ElapsedMilliseconds} ms");
            }
        }
    }
}
