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
        /// Runs the action on the main thread: at once when already there (or no platform tool is registered), else through
        /// the tool, waiting for it unless asked not to. Its error goes to the error handling, else to the log, as asked.
        /// </summary>
        public static void Invoke(Action action, bool wait = true, bool handleError = true, bool logError = true)
        {
            Action run = () =>
            {
                try
                {
                    action();
                }
                catch (Exception e) when (handleError || logError)
                {
                    if (!(handleError && ErrorManager.HandleError(e)) && logError)
                        LogManager.LogSilentErrorWithoutErrorHandling(e);
                }
            };

            if (tool == null || tool.IsMain)
                run();
            else if (wait)
                tool.DoInvokeOnMainThread(run);
            else
                tool.DoBeginInvokeOnMainThread(run);
        }

        /// <summary>
        /// Runs the action on the main thread once the delay (in milliseconds) has passed.
        /// </summary>
        public static void Push(Action action, int delay)
        {
            System.Threading.Tasks.Task.Delay(delay).ContinueWith(_ => Invoke(action, false));
        }

        /// <summary>
        /// Runs the function on the main thread, waits for it and returns its result.
        /// </summary>
        public static T InvokeAndReturn<T>(Func<T> function)
        {
            T result = default;
            Invoke(() => result = function());
            return result;
        }
    }
}
