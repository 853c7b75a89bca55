using System;

namespace Daldevel.RemoteDesktopManager.AvaloniaUI
{
    /// <summary>
    /// The app's own dialogs. Without a window nobody answers: the question goes to the error output and the prompt
    /// is cancelled.
    /// </summary>
    public static class AvaloniaDialogHelper
    {
        public static ChoicePromptResult ShowChoicePrompt(ChoicePromptParameters parameters)
        {
            Console.Error.WriteLine(parameters.Title + ": " + parameters.Message);
            return new ChoicePromptResult { Cancelled = true };
        }
    }
}
