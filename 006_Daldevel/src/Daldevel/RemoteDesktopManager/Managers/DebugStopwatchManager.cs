using System.Runtime.CompilerServices;
using System;
using System.Diagnostics;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Times a piece of work and writes its duration to the debug log when it ends.
    /// </summary>
    public static class DebugStopwatchManager
    {
        public static IDisposable Create([CallerMemberName] string name = null)
        {
            return new Measure(name);
        }

        private sealed class Measure(string name) : IDisposable
        {
            private readonly Stopwatch stopwatch = Stopwatch.StartNew();

            public void Dispose()
            {
                LogManager.LogDebug(name + ": " + stopwatch.ElapsedMilliseconds + " ms", DebugLevel.Verbose);
            }
        }
    }
}
