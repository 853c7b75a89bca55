namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The one-time password settings of an entry: its secret key, time step and recovery codes.
    /// </summary>
    public class OTPInfo
    {
        public string Key { get; set; }

        public int TimeStep { get; set; }

        public string RecoveryCodes { get; set; }
    }
}
