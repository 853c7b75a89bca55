namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// How an entry is to be opened.
    /// </summary>
    public class OpenConnectionParameter
    {
        public OpenConnectionParameter(OpenConnectionMode mode)
        {
            Mode = mode;
        }

        public OpenConnectionMode Mode { get; }
    }
}
