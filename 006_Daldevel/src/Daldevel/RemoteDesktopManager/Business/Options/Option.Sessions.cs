namespace Daldevel.RemoteDesktopManager.Business.Options
{
    public partial class Option
    {
        /// <summary>
        /// An entry whose session is open opens another session, in place of bringing the open one forward.
        /// </summary>
        public bool AllowMultipleConnectionPerSession { get; set; }
    }
}
