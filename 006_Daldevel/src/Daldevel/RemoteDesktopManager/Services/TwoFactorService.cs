using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    /// <summary>
    /// This service allows you to manage the 2FA for data sources
    /// descriptor values below have to be implemented in each platform
    /// If not register to validate this 2FA type will not be supported
    /// </summary>
    public class TwoFactorService : ITwoFactorService
    {
        /// <summary>
        /// Read from the manager on each access, so it lists whatever descriptors are registered at
        /// that moment.
        /// </summary>
        public BaseTwoFactorDescriptor[] Descriptors => TwoFactorManager.Descriptors;

        public string ServiceName => "TwoFactorService";

        /// <summary>
        /// Edit the secret for a data source session
        /// </summary>
        /// <param name="dataSource"></param>
        public void EditDataSourceMFA(BaseConnectionDataSource dataSource)
        {
            TwoFactorManager.EditDataSourceMFA(dataSource);
        }

        /// <summary>
        /// Find the registered descriptor for a give TwoFactorAuthenticationType
        /// </summary>
        /// <param name="authenticationType"></param>
        /// <returns></returns>
        public BaseTwoFactorDescriptor Find(TwoFactorAuthenticationType authenticationType)
        {
            // Looks up by enum value, while FindByName looks up by the description string. The two
            // can find different descriptors if names and types are registered inconsistently.
            return TwoFactorManager.Find(authenticationType);
        }

        /// <summary>
        /// Find the registered descriptor for a give two factor type description
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public BaseTwoFactorDescriptor FindByName(string name)
        {
            return TwoFactorManager.FindByName(name);
        }

        /// <summary>
        /// Validate the data source session with 2FA
        /// </summary>
        /// <param name="engine"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool ValidateDataSourceMode(ConnectionEngine engine, TwoFactorInfo info)
        {
            // Needs an engine, unlike ValidateServerMode. Both take their details from the
            // TwoFactorInfo passed in.
            return TwoFactorManager.ValidateDataSourceMode(engine, info);
        }

        /// <summary>
        /// Validate the data source session into a server through 2FA
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool ValidateServerMode(TwoFactorInfo info)
        {
            // The TwoFactorInfo is the only input, and the bool result is returned as the manager
            // gives it.
            return TwoFactorManager.ValidateServerMode(info);
        }
    }
}
