namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The messages of a synchronization's results, one a line.
    /// </summary>
    public class SyncConnectionLog
    {
        private readonly List<string> messages = new List<string>();

        public string Message => string.Join(Environment.NewLine, this.messages);

        public void AddMessage(string message)
        {
            this.messages.Add(message);
        }
    }
}
