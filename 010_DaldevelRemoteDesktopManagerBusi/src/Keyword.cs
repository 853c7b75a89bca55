namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A keyword (tag) of the entries, checked when the entry being edited has it.
    /// </summary>
    public class Keyword
    {
        public Keyword(string name, bool isChecked)
        {
            Name = name;
            IsChecked = isChecked;
        }

        public string Name { get; }

        public bool IsChecked { get; set; }
    }
}
