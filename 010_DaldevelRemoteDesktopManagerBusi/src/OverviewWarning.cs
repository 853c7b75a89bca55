using Daldevel.RemoteDesktopManager.Icons;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A warning at the top of the HTML overview (an account out of sync, checked out...), in its state's color.
    /// </summary>
    public class OverviewWarning
    {
        public OverviewWarning(string details, string title, WarningStateColor stateColor)
        {
            this.Details = details;
            this.Title = title;
            this.StateColor = stateColor;
        }

        public string Details { get; }

        public string Title { get; }

        public WarningStateColor StateColor { get; }
    }
}
