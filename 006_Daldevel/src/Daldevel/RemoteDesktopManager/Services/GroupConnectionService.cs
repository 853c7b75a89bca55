/*
 * Offers IGroupConnectionService callers group and folder queries over connections by forwarding
 * each call, with the same arguments, to the static GroupConnectionManager. Defaults are filled in
 * before the call. It holds no state, so results depend only on the arguments and on what the
 * engine and manager hold.
 */
namespace Daldevel.RemoteDesktopManager.Services
{
	using System;
	using System.Collections.Generic;
	using Business;
	using Daldevel.RemoteDesktopManager.Managers;

	public class GroupConnectionService : IGroupConnectionService
	{
		public string ServiceName => "GroupConnectionService";

		public Connection[] GetAvailableGroups(ConnectionEngine engine, Connection[] allConnections, Connection includeConnection) => GroupConnectionManager.GetAvailableGroups(engine, allConnections, includeConnection);

		/// <summary>
		/// Both flags are optional here, showCredentialGroupOnly false and
		/// loadCredentialsInSessions true, and both are always passed on explicitly.
		/// </summary>
		public List<Connection> GetConnectionGroupList(ConnectionEngine engine, Connection[] connections, bool showCredentialGroupOnly = false, bool loadCredentialsInSessions = true) => GroupConnectionManager.GetConnectionGroupList(engine, connections, showCredentialGroupOnly, loadCredentialsInSessions);

		public string GetGroupName(ConnectionEngine engine, Connection connection, bool resolveVariables = true) => GroupConnectionManager.GetGroupName(engine, connection, resolveVariables);

		/// <summary>
		/// filter defaults to an empty string rather than null, and isPrivateVault defaults to
		/// false.
		/// </summary>
		public Connection[] GetConnectionsInGroup(ConnectionEngine engine, string currentGroup, bool excludeGroup, string filter = "", bool isPrivateVault = false) => GroupConnectionManager.GetConnectionsInGroup(engine, currentGroup, excludeGroup, filter, isPrivateVault);

		public List<Connection> GetSessionToolGroupList(ConnectionEngine engine, Connection[] connections) => GroupConnectionManager.GetSessionToolGroupList(engine, connections);

		/// <summary>
		/// There are two overloads. This one takes a group name alone, and the next also takes a
		/// connection list and requires isFolder.
		/// </summary>
		public Connection[] SplitInGroupConnections(ConnectionEngine engine, string groupName, bool allowNull, bool isFolder = false) => GroupConnectionManager.SplitInGroupConnections(engine, groupName, allowNull, isFolder);

		public Connection[] SplitInGroupConnections(ConnectionEngine engine, List<Connection> connections, string groupName, bool isFolder) => GroupConnectionManager.SplitInGroupConnections(engine, connections, groupName, isFolder);

		/// <summary>
		/// removeEmptyEntries is false unless the caller asks for it, and the flag goes straight to
		/// the manager.
		/// </summary>
		public string[] SplitGroup(string folder, bool removeEmptyEntries = false) => GroupConnectionManager.SplitGroup(folder, removeEmptyEntries);

		public bool IsInGroup(ConnectionEngine engine, Guid groupID, Connection connection) => GroupConnectionManager.IsInGroup(engine, groupID, connection);
	}
}
