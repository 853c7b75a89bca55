/*
 * Holds a credential's user name, domain, password, use flags and one-time-password settings as
 * plain properties. FromOTPInfo copies only the key from an OTPInfo: a null OTPInfo clears the
 * key, while the code size, algorithm, time step and names keep their values.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The user name, domain and password that an entry logs on with.
    /// </summary>
    public class CredentialInfo
    {
        public string Domain { get; set; }

        public string Password { get; set; }

        public string UserName { get; set; }

        public bool CanUseInsecure { get; set; }

        public bool CanUsePassword { get; set; } = true;

        public bool CanViewPassword { get; set; } = true;

        public string Description { get; set; }

        public string OTPAccountName { get; set; }

        public string OTPApplicationName { get; set; }

        public int OTPCodeSize { get; set; }

        public string OTPHashAlgorithm { get; set; }

        public string OTPKey { get; set; }

        public int OTPTimeStep { get; set; }

        public string UPN { get; set; }

        public void FromOTPInfo(OTPInfo otpInfo)
        {
            OTPKey = otpInfo?.Key;
        }
    }
}
