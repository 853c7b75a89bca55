using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// An add-on that opens a kind of VPN from its settings (XML kept in the entry), and may keep the VPN's credentials
    /// in them.
    /// </summary>
    public abstract class BaseVPNAddOnOptional : IVPNAddOn
    {
        public abstract string AddOnDescription { get; }

        public abstract Guid AddOnID { get; }

        public virtual string AddOnVersion => GetType().Assembly.GetName().Version.ToString();

        public abstract string Name { get; }

        public virtual bool SupportCredentials => false;

        public abstract string SvgName { get; }

        public abstract bool Close(VPNAddOnCloseParameters closeParameters);

        /// <summary>
        /// Opens the VPN; an add-on that opens none itself reports none.
        /// </summary>
        public virtual VPNOpenResult Open(ConnectionEngine engine, string parameters, string oneTimePassword, Connection connection)
        {
            return null;
        }

        public virtual string GetHost(string parameters, Connection connection) => null;

        public virtual string GetPassword(string parameters, Connection connection) => null;

        public virtual string GetUserName(string parameters, Connection connection) => null;

        public virtual string SetPassword(string parameters, string password, Connection connection) => parameters;

        public virtual string SetUserName(string parameters, string userName, Connection connection) => parameters;
    }
}
