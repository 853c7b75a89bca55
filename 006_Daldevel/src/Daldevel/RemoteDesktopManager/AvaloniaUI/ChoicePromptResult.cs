namespace Daldevel.RemoteDesktopManager.AvaloniaUI
{
    /// <summary>
    /// The answer to a choice prompt: the chosen answer's value, or cancelled.
    /// </summary>
    public class ChoicePromptResult
    {
        public bool Cancelled { get; set; }

        public int Result { get; set; }
    


        /// <summary>
        /// The user asked that the answer be remembered.
        /// </summary>
        public bool RememberMyChoice { get; set; }
}
}
