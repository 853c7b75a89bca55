using Client;
using CoreGraphics;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static partial class ApplicationManager
    {
        /// <summary>
        /// The application's periodic work, on each of its ticks (Application.Tick, once a second): its heartbeat (the
        /// certificate prompts waiting), then, while a data source is open, the automatic synchronizations, the data
        /// sources' version mismatches, and the data source's auto-lock after the user's idle time (the time since the last
        /// input event, in milliseconds).
        /// </summary>
        public static void OnApplicationTick()
        {
            OnApplicationHeartbeat(null, System.EventArgs.Empty);
            var engine = EngineCurrencyManager.CurrentEngine;
            if (engine == null)
            {
                return;
            }

            SyncTypeManager.Tick(engine);
            DataSourceManager.Tick();
            var idleSeconds = CGEventSource.GetSecondsSinceLastEventType((CGEventSourceStateID)QuartzConstants.EventSourceStates.kCGEventSourceStateCombinedSessionState, unchecked((CGEventType)QuartzConstants.kCGAnyInputEventType));
            LockManager.CheckDisconnectState(engine, (uint)(idleSeconds * 1000));
        }
    }
}
