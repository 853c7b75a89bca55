using System;
using System.Collections.Generic;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Runs actions on the application's tick (once a second, from Application.Run): once after some ticks, or again and
    /// again at an interval, each repeated action known by its name.
    /// </summary>
    public static class TickManager
    {
        private static readonly object locker = new object();
        private static readonly List<TickAction> actions = new List<TickAction>();

        static TickManager()
        {
            Services.Application.Tick += Tick;
        }

        /// <summary>
        /// Runs the action once, after the given number of ticks.
        /// </summary>
        public static void AddTickAction(int ticks, Action action, bool onMainThread)
        {
            Add(new TickAction(null, ticks, 0, action, onMainThread));
        }

        /// <summary>
        /// Runs the action every interval (in ticks, seconds), never more often than the minimum; the action added again
        /// under the same name takes the place of the first.
        /// </summary>
        public static void AddRepeatTickAction(string name, int interval, int minimumInterval, Action action, bool onMainThread)
        {
            interval = Math.Max(interval, minimumInterval);
            Add(new TickAction(name, interval, interval, action, onMainThread));
        }

        private static void Add(TickAction tickAction)
        {
            lock (locker)
            {
                if (tickAction.Name != null)
                    actions.RemoveAll(a => a.Name == tickAction.Name);
                actions.Add(tickAction);
            }
        }

        private static void Tick()
        {
            List<TickAction> due = new List<TickAction>();
            lock (locker)
            {
                foreach (TickAction tickAction in actions)
                {
                    if (--tickAction.Remaining <= 0)
                    {
                        due.Add(tickAction);
                        tickAction.Remaining = tickAction.Interval;
                    }
                }
                actions.RemoveAll(a => a.Interval == 0 && a.Remaining <= 0);
            }

            foreach (TickAction tickAction in due)
            {
                if (tickAction.OnMainThread)
                    ThreadManager.Invoke(tickAction.Action, false);
                else
                    tickAction.Action();
            }
        }

        private sealed class TickAction
        {
            public TickAction(string name, int remaining, int interval, Action action, bool onMainThread)
            {
                Name = name;
                Remaining = remaining;
                Interval = interval;
                Action = action;
                OnMainThread = onMainThread;
            }

            public string Name { get; }

            public int Remaining { get; set; }

            public int Interval { get; }

            public Action Action { get; }

            public bool OnMainThread { get; }
        }
    }
}
