using Daldevel.RemoteDesktopManager.Business.DataSources;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// One kind of second factor as a platform supports it: how it asks for and checks the user's proof.
    /// </summary>
    public abstract class BaseTwoFactorDescriptor
    {
        public abstract TwoFactorAuthenticationType AuthenticationType { get; }

        public abstract string Name { get; }

        /// <summary>
        /// Asks the user for the second factor and checks it.
        /// </summary>
        public abstract bool Validate(ConnectionEngine engine, TwoFactorInfo info);

        /// <summary>
        /// Lets the user set the data source's second factor.
        /// </summary>
        public abstract void Edit(BaseConnectionDataSource dataSource);
    }
}
