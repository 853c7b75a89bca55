namespace Daldevel.RemoteDesktopManager.Functions
{
    /// <summary>
    /// A button beside a value of the HTML overview: its kind (reveal, copy, send), the action that the app runs for
    /// it, and whether the user may use it.
    /// </summary>
    public class ActionButton
    {
        public ActionButton(string kind, string action, bool enabled)
        {
            this.Kind = kind;
            this.Action = action;
            this.Enabled = enabled;
        }

        public string Kind { get; }

        public string Action { get; }

        public bool Enabled { get; }
    }
}
