using System;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Google Authenticator as this platform supports it: the user gives the time-based code (RFC 6238) that the
    /// authenticator app shows for the shared secret key.
    /// </summary>
    public class GoogleAuthenticatorTwoFactorDescriptor : BaseTwoFactorDescriptor
    {
        public override TwoFactorAuthenticationType AuthenticationType => TwoFactorAuthenticationType.GoogleAuthenticator;

        public override string Name => "Google Authenticator";

        /// <summary>
        /// Asks the code and checks it against the key's code of this moment, one time step before or after allowed.
        /// </summary>
        public override bool Validate(ConnectionEngine engine, TwoFactorInfo info)
        {
            var code = UIService.ShowLoginPassword(Name + " code", null, null, null, true);
            if (string.IsNullOrWhiteSpace(code) || string.IsNullOrEmpty(info.Secret))
            {
                return false;
            }

            try
            {
                var totp = new OtpNet.Totp(OtpNet.Base32Encoding.ToBytes(info.Secret.Replace(" ", string.Empty)));
                return totp.VerifyTotp(code.Trim(), out _, OtpNet.VerificationWindow.RfcSpecifiedNetworkDelay);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// Gives the data source a new secret key, which the user adds to the authenticator app.
        /// </summary>
        public override void Edit(BaseConnectionDataSource dataSource)
        {
            var secret = OtpNet.Base32Encoding.ToString(OtpNet.KeyGeneration.GenerateRandomKey(20));
            dataSource.TwoFactorInfo = new TwoFactorInfo { AuthenticationType = AuthenticationType, Secret = secret };
            UIService.ShowMessage($"Add this key to the authenticator app: {secret}");
        }
    }
}
