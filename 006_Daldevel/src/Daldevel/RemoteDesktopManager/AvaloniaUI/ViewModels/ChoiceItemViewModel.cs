namespace Daldevel.RemoteDesktopManager.AvaloniaUI.ViewModels
{
    /// <summary>
    /// One answer of a choice prompt: the value it returns and its text.
    /// </summary>
    public class ChoiceItemViewModel
    {
        public ChoiceItemViewModel(int id, string text)
        {
            Id = id;
            Text = text;
        }

        public int Id { get; }

        public string Text { get; }
    }
}
