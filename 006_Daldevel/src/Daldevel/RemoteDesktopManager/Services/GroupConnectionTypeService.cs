/*
 * Fills in the group connection type's descriptor lookup and host details for
 * BaseConnectionTypeService by calling the static GroupConnectionTypeManager. No override passes
 * on the engine argument or any resolve flag, so the manager works from the connection or type
 * alone.
 */
namespace Daldevel.RemoteDesktopManager.Services
{
	using Daldevel.RemoteDesktopManager.Business;
	using Daldevel.RemoteDesktopManager.Managers;

	public class GroupConnectionTypeService : BaseConnectionTypeService<GroupConnectionType, GroupConnectionTypeDescriptor>
	{
		public override IConnectionTypeDescriptor[] Descriptors => GroupConnectionTypeManager.Descriptors;

		public override string ServiceName => "GroupConnectionTypeService";

		/// <summary>
		/// Only connectionType and connectionSubType reach the manager; engine is not used.
		/// </summary>
		public override GroupConnectionTypeDescriptor Find(ConnectionEngine engine, GroupConnectionType connectionType, string connectionSubType) => GroupConnectionTypeManager.Find(connectionType, connectionSubType);

		public override string GetHost(ConnectionEngine engine, Connection connection, bool resolve = false) => GroupConnectionTypeManager.GetHost(connection);

		public override string GetHostDomain(ConnectionEngine engine, Connection connection, bool resolving = true) => GroupConnectionTypeManager.GetHostDomain(connection);

		/// <summary>
		/// The credential resolve mode, NoInheritance by default, is accepted but not passed on, so
		/// every mode gives the same password here.
		/// </summary>
		public override string GetHostPassword(ConnectionEngine engine, Connection connection, CredentialResolveMode resolving = CredentialResolveMode.NoInheritance) => GroupConnectionTypeManager.GetHostPassword(connection);

		public override string GetHostUserName(ConnectionEngine engine, Connection connection, bool resolving = true) => GroupConnectionTypeManager.GetHostUserName(connection);

		public override string GetHostWithPort(ConnectionEngine engine, Connection connection) => GroupConnectionTypeManager.GetHostWithPort(connection);
	}
}
