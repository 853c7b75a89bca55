/*
 * Describes one folder kind, and its type ID is derived from that kind and the subtype.
 */
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// One kind of folder.
    /// </summary>
    public class GroupConnectionTypeDescriptor : BaseConnectionTypeDescriptor
    {
        public GroupConnectionTypeDescriptor(GroupConnectionType connectionType)
        {
            ConnectionType = connectionType;
        }

        public GroupConnectionType ConnectionType { get; }

        /// <summary>
        /// Computed on each read from ConnectionType and SubType by GroupConnectionTypeManager, so
        /// a change to SubType changes the result.
        /// </summary>
        public override string TypeID => GroupConnectionTypeManager.GetTypeID(ConnectionType, SubType);
    }
}
