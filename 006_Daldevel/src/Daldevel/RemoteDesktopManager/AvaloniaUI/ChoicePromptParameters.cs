using Daldevel.RemoteDesktopManager.AvaloniaUI.ViewModels;

namespace Daldevel.RemoteDesktopManager.AvaloniaUI
{
    /// <summary>
    /// A question with its answers, asked for an engine's data source.
    /// </summary>
    public class ChoicePromptParameters
    {
        public ChoicePromptParameters(ConnectionEngine engine, string message, string title, ChoiceItemViewModel[] choices)
        {
            Engine = engine;
            Message = message;
            Title = title;
            Choices = choices;
        }

        public ChoiceItemViewModel[] Choices { get; }

        public ConnectionEngine Engine { get; }

        public string Message { get; }

        public string Title { get; }
    


        public ChoicePromptParameters(ConnectionEngine engine, string message, string title, ChoiceItemViewModel[] choices, bool showRememberChoice)
            : this(engine, message, title, choices)
        {
            ShowRememberChoice = showRememberChoice;
        }

        /// <summary>
        /// The prompt offers to remember the answer.
        /// </summary>
        public bool ShowRememberChoice { get; }

        /// <summary>
        /// The entry that the question is about.
        /// </summary>
        public Business.Connection Connection { get; set; }
}
}
