namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The AI assistant's settings; its API key stays in the sensitive options.
    /// </summary>
    public class AIConfiguration
    {
        public string APIKey { get; set; }

        public AIConfiguration Clone()
        {
            return (AIConfiguration)MemberwiseClone();
        }
    }
}
