namespace Daldevel.RemoteDesktopManager.Managers
{
    public static partial class LockManager
    {
        private static bool protectWithFingerprint;

        public static bool ProtectWithFingerprint
        {
            get
            {
                return protectWithFingerprint;
            }
            set
            {
                protectWithFingerprint = value;
                foreach( var source in OptionManager.OptionSensitive.DataSources)
                {
                    source.ProtectWithFingerprint = value;
                }

                OptionManager.SaveOptionsSensitive();
            }
        }
    }
}
