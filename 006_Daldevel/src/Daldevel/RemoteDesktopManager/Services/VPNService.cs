/*
 * Exposes VPN operations behind the IVPNService interface by forwarding every call, with its
 * arguments unchanged, to the static VPNManager. The class holds no fields of its own. All state,
 * including the list of opened VPN connections, lives in VPNManager and is shared by every
 * instance and by any code that calls VPNManager directly. The defaults of the optional parameters
 * declared here reach VPNManager as they are.
 */
using System;
using System.Collections.Generic;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Business.VPNTypeDescriptors;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class VPNService : IVPNService
	{
		public VPNTypeDescriptor[] Descriptors => VPNManager.Descriptors;
		/// <summary>
		/// Both accessors go to VPNManager, so an assignment here replaces the static list that all
		/// callers see, not a copy held by this instance.
		/// </summary>
		public List<KeyValuePair<Guid, Connection>> OpenedVpnConnectionsWithLinkedDataSourceIDs { get => VPNManager.OpenedVpnConnectionsWithLinkedDataSourceIDs; set => VPNManager.OpenedVpnConnectionsWithLinkedDataSourceIDs = value; }

		/// <summary>
		/// nameof yields the literal "VPNService", so renaming the class changes this value.
		/// </summary>
		public string ServiceName => nameof(VPNService);

		/// <summary>
		/// Explicit interface member that returns the VPNTypeDescriptor array as
		/// IConnectionTypeDescriptor[] through array covariance. Storing a descriptor of another
		/// type into that array throws ArrayTypeMismatchException.
		/// </summary>
		IConnectionTypeDescriptor[] IBaseConnectionTypeService.Descriptors => this.Descriptors;

		public VpnResult AddVPNGroupInfoAfterPing(Connection connection)
		{
			return VPNManager.AddVPNGroupInfoAfterPing(connection);
		}

		public void ApplyInheritedVPN(ConnectionEngine engine, Connection connection)
		{
			VPNManager.ApplyInheritedVPN(engine, connection);
		}

		/// <summary>
		/// forceClose defaults to false and is forwarded as given. The boolean result is whatever
		/// VPNManager returns.
		/// </summary>
		public bool CloseVPN(ConnectionEngine engine, Connection connection, bool forceClose = false)
		{
			return VPNManager.CloseVPN(engine, connection, forceClose);
		}

		public VPNTypeDescriptor Find(ConnectionEngine engine, VPNApplication connectionType, string connectionSubType)
		{
			return VPNManager.Find(engine, connectionType, connectionSubType);
		}

		public string[] GetAllVPNGroupName(Connection[] connections)
		{
			return VPNManager.GetAllVPNGroupName(connections);
		}

		public VPNTypeDescriptor GetInheritedVPNDescriptor(ConnectionEngine engine, Connection connection, bool isApplicationInherited, bool isConnectModeInherited, VPNTypeDescriptor originalTypeDescriptor)
		{
			return VPNManager.GetInheritedVPNDescriptor(engine, connection, isApplicationInherited, isConnectModeInherited, originalTypeDescriptor);
		}

		public string GetDaldevelGatewayIDFromSettings(ConnectionEngine engine, Connection connection)
		{
			return VPNManager.GetDaldevelGatewayIDFromSettings(engine, connection);
		}

		/// <summary>
		/// A null inheritedGroups is passed on as null, and VPNManager decides how to handle it.
		/// </summary>
		public Connection GetInheritedVPNConnection(ConnectionEngine engine, Connection connection, Connection[] inheritedGroups = null)
		{
			return VPNManager.GetInheritedVPNConnection(engine, connection, inheritedGroups);
		}

		public Connection GetInheritedVPNCredentialConnection(ConnectionEngine engine, Connection connection, Connection[] inheritedGroups = null)
		{
			return VPNManager.GetInheritedVPNCredentialConnection(engine, connection, inheritedGroups);
		}

		public VPNMode GetInheritedVPNMode(ConnectionEngine engine, Connection connection)
		{
			return VPNManager.GetInheritedVPNMode(engine, connection);
		}

		public bool IsExcludedType(ConnectionEngine engine, VPNTypeDescriptor vpnTypeDescriptor)
		{
			return VPNManager.IsExcludedType(engine, vpnTypeDescriptor);
		}

		/// <summary>
		/// A null application is forwarded as null rather than replaced by a default.
		/// </summary>
		public bool IsLinkableVPN(ConnectionEngine engine, Connection connection, VPNApplication? application = null)
		{
			return VPNManager.IsLinkableVPN(engine, connection, application);
		}

		public bool IsOpened(ConnectionEngine engine, Connection connection)
		{
			return VPNManager.IsOpened(engine, connection);
		}

		public VpnResult OpenVPN(ConnectionEngine engine, Connection connection, OpenConnectionParameter parameter = null)
		{
			return VPNManager.OpenVPN(engine, connection, parameter);
		}

		public Connection SelectVPNFromList(ConnectionEngine engine, string connectionName, string groupName, bool isUserVault, Connection connectionToOpen, VPNApplication? vpnApplication = null)
		{
			return VPNManager.SelectVPNFromList(engine, connectionName, groupName, isUserVault, connectionToOpen, vpnApplication);
		}

		public bool SupportOpen(ConnectionEngine engine, Connection connection)
		{
			return VPNManager.SupportOpen(engine, connection);
		}

		public IsOnlineParameter ToVPNIsOnlineParameter(ConnectionEngine engine, Connection connection)
		{
			return VPNManager.ToVPNIsOnlineParameter(engine, connection);
		}

		/// <summary>
		/// waitTime is passed as it is, and VPNManager.ShowWaitVPN defines its unit and display.
		/// </summary>
		public void ShowWaitVPN(int waitTime)
		{
			VPNManager.ShowWaitVPN(waitTime);
		}
	}
}
