using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// An add-on that brings a kind of session of its own (its ID is the kind's sub type) and opens it in an outside
    /// application; it may keep the session's credentials in its settings.
    /// </summary>
    public abstract class BaseSessionAddOnOptional : BaseSessionAddOnOptionalConnector, ISessionAddOn
    {
        public abstract string AddOnDescription { get; }

        public abstract Guid AddOnID { get; }

        public abstract string AddOnVersion { get; }

        public virtual ConnectionCategory ConnectionCategory => ConnectionCategory.Sessions;

        public abstract string Name { get; }

        public virtual bool SupportCredentialRepository => false;

        public virtual bool SupportCredentials => false;

        public virtual string SvgName => Name;

        public virtual string GetPassword(string parameters, Connection connection) => null;

        public virtual string GetUserName(string parameters, Connection connection) => null;

        public virtual string SetPassword(string parameters, string password, Connection connection) => parameters;

        public virtual string SetUserName(string parameters, string userName, Connection connection) => parameters;
    }
}
