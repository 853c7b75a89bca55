namespace Daldevel.RemoteDesktopManager.AvaloniaUI
{
    /// <summary>
    /// The answer to a choice prompt: the chosen answer's value, or cancelled.
    /// </summary>
    public class ChoicePromptResult
    {
        public bool Cancelled { get; set; }

        public int Result { get; set; }
    }
}
