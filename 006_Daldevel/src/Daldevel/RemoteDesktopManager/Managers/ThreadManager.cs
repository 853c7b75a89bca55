using System;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Runs work on the main thread through the platform's tool.
    /// </summary>
    public static class ThreadManager
    {
        public interface IThreadTool
        {
            bool IsMain { get; }

            void DoBeginInvokeOnMainThread(Action action);

            void DoInvokeOnMainThread(Action action);
        }
    }
}
