using System;
using System.Collections.Concurrent;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// One kind of privileged account (or of its provider): local, domain, Entra ID, database, SSH; one descriptor for
    /// each kind of account.
    /// </summary>
    public class PamTypeDescriptor(string typePrefix, PamConnectionType pamType) : BaseConnectionTypeDescriptor
    {
        private static readonly ConcurrentDictionary<string, PamTypeDescriptor> catalogue = new ConcurrentDictionary<string, PamTypeDescriptor>();

        public PamConnectionType PamType => pamType;

        public override string TypeID => typePrefix + PamType + SubType;

        public static PamTypeDescriptor Find(string typePrefix, PamConnectionType pamType)
        {
            return Enum.IsDefined(pamType) ? catalogue.GetOrAdd(typePrefix + pamType, _ => new PamTypeDescriptor(typePrefix, pamType)) : null;
        }

        public PamConnectionType ConnectionType => PamType;

        /// <summary>
        /// The template of the identities that an account of this kind may take; none by default.
        /// </summary>
        public string AnyIdentityTemplateID { get; set; }
    }
}
