using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The application goes to the offline copy of the data source, without asking when the prompt is turned off.
    /// </summary>
    public class GoOfflineException : Exception
    {
        public GoOfflineException(string message, bool disablePrompt = false, Exception innerException = null) : base(message, innerException)
        {
            DisablePrompt = disablePrompt;
        }

        public bool DisablePrompt { get; }
    }
}
