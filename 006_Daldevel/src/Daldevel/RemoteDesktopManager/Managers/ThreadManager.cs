using System;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Runs work on the main thread through the platform's tool.
    /// </summary>
    public static class ThreadManager
    {
        private static IThreadTool tool;

        /// <summary>
        /// Runs the action on the main thread and waits for it; at once when no tool is registered or on that thread.
        /// </summary>
        public static void Invoke(Action action)
        {
            if (tool == null || tool.IsMain)
                action();
            else
                tool.DoInvokeOnMainThread(action);
        }

        public static void RegisterTool(IThreadTool threadTool)
        {
            tool = threadTool;
        }

        public interface IThreadTool
        {
            bool IsMain { get; }

            void DoBeginInvokeOnMainThread(Action action);

            void DoInvokeOnMainThread(Action action);
        }

        /// <summary>
        /// Runs the work on a thread of the pool, without waiting for it.
        /// </summary>
        public static void ExecuteInBackground(WaitCallback work)
        {
            ThreadPool.QueueUserWorkItem(work);
        }
    }
}
