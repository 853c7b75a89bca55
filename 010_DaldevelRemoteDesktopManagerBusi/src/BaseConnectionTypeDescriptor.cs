using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The common part of the descriptors: a supported, current kind without outside application unless a kind says otherwise.
    /// </summary>
    public abstract class BaseConnectionTypeDescriptor : IConnectionTypeDescriptor
    {
        public virtual InstallationPathInfo[] InstallationPathInfos => Array.Empty<InstallationPathInfo>();

        public virtual bool IsDeprecated => false;

        public virtual bool IsSupported => true;

        public virtual string SubType => null;

        public abstract string TypeID { get; }

        public virtual string TypeName(Connection connection) => TypeID;
    

        /// <summary>
        /// The kind is left out of the free edition.
        /// </summary>
        public virtual bool IsExcludedFromFree => false;
}
}
