namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The script of a script entry, when the entry holds it itself.
    /// </summary>
    public class ScriptConnection
    {
        public string EmbeddedScript { get; set; }

        public bool IsEmbeddedScript { get; set; }
    }
}
