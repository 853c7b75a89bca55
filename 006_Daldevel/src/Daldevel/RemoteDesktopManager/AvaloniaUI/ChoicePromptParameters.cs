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
    }
}
