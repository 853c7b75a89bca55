/*
 * Implements IActiveDirectoryService by forwarding each call, with its arguments unchanged, to the
 * static ActiveDirectoryManager and returning its result. Every instance therefore shares the
 * manager's one static LDAP connection. Connect on any instance replaces it for all, and the
 * search and naming-context methods need a successful Connect first.
 */
#nullable enable

using System.Security;
using System.Text;
using Core.Objects;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services;

public class ActiveDirectoryService: IActiveDirectoryService
{
	/// <summary>
	/// Reports the class name, "ActiveDirectoryService".
	/// </summary>
	public string ServiceName => nameof(ActiveDirectoryService);
	
	public IActiveDirectoryService.SearchScope ActiveDirectorySearchScopeToSearchScope(ActiveDirectorySearchScope activeDirectorySearchScope)
	{
		return Daldevel.RemoteDesktopManager.Managers.ActiveDirectoryManager.ActiveDirectorySearchScopeToSearchScope(
			activeDirectorySearchScope);
	}

	public bool Connect(Connection connection)
	{
		// Returns false after showing the error of the first failing step among connect, root DSE
		// load and bind.
		return Daldevel.RemoteDesktopManager.Managers.ActiveDirectoryManager.Connect(connection);
	}

	public long? ConvertADSLargeIntegerToLong(object adsLargeInteger)
	{
		return Daldevel.RemoteDesktopManager.Managers.ActiveDirectoryManager.ConvertADSLargeIntegerToLong(adsLargeInteger);
	}

	public string CreateComputersFilter(ActiveDirectoryFilter activeDirectoryFilter)
	{
		return Daldevel.RemoteDesktopManager.Managers.ActiveDirectoryManager.CreateComputersFilter(activeDirectoryFilter);
	}

	public string CreateGroupsFilter(ActiveDirectoryFilter activeDirectoryFilter, bool isContainerSearch)
	{
		return Daldevel.RemoteDesktopManager.Managers.ActiveDirectoryManager.CreateGroupsFilter(activeDirectoryFilter, isContainerSearch);
	}

	/// <summary>
	/// Returns OtherFilter verbatim in Other mode; otherwise appends it to builder, which may be
	/// null, and closes any "(&amp;" wrapper.
	/// </summary>
	public string CreateOtherFilter(ActiveDirectoryFilter activeDirectoryFilter, StringBuilder builder)
	{
		return Daldevel.RemoteDesktopManager.Managers.ActiveDirectoryManager.CreateOtherFilter(activeDirectoryFilter, builder);
	}

	public string CreatePrintersFilter(ActiveDirectoryFilter activeDirectoryFilter)
	{
		return Daldevel.RemoteDesktopManager.Managers.ActiveDirectoryManager.CreatePrintersFilter(activeDirectoryFilter);
	}

	public string CreateUsersFilter(ActiveDirectoryFilter activeDirectoryFilter)
	{
		return Daldevel.RemoteDesktopManager.Managers.ActiveDirectoryManager.CreateUsersFilter(activeDirectoryFilter);
	}

	/// <summary>
	/// The port is added only when isLDAPS is true, and 636 is used when ldapsPort is not positive.
	/// </summary>
	public string DomainMachineToLdapDomain(string domainMachine, bool isLDAPS, int ldapsPort, string organizationalUnitContainerDn = "")
	{
		return Daldevel.RemoteDesktopManager.Managers.ActiveDirectoryManager.DomainMachineToLdapDomain(domainMachine,
			isLDAPS, ldapsPort, organizationalUnitContainerDn);
	}

	public string GetDomainComponent()
	{
		return Daldevel.RemoteDesktopManager.Managers.ActiveDirectoryManager.GetDomainComponent();
	}

	/// <summary>
	/// A null filter becomes the plain computer-class filter. An empty ldapDomain gives an empty
	/// array and false.
	/// </summary>
	public (ActiveDirectoryComputer[] computers, bool success) GetDomainComputers(string ldapDomain, ActiveDirectoryFilter? activeDirectoryFilter = null,
		IActiveDirectoryService.SearchScope searchScope = IActiveDirectoryService.SearchScope.SUBTREE, bool resolveIPAddress = false,
		string adminUsername = "", SecureString? adminPassword = null, string descriptionAttributeOverride = "")
	{
		return Daldevel.RemoteDesktopManager.Managers.ActiveDirectoryManager.GetDomainComputers(ldapDomain, activeDirectoryFilter,
			searchScope, resolveIPAddress, adminUsername, adminPassword, descriptionAttributeOverride);
	}

	/// <summary>
	/// An empty domainMachine gives an empty array and false. Otherwise results come from a subtree
	/// search on the shared connection.
	/// </summary>
	public (ActiveDirectoryGroup[] groups, bool success) GetDomainGroups(
		string domainMachine,
		ActiveDirectoryFilter? activeDirectoryFilter = null,
		IActiveDirectoryService.SearchScope searchScope = IActiveDirectoryService.SearchScope.SUBTREE,
		string adminUsername = "",
		SecureString? adminPassword = null,
		bool isContainerSearch = false,
		string descriptionAttributeOverride = "")
	{
		return Daldevel.RemoteDesktopManager.Managers.ActiveDirectoryManager.GetDomainGroups(domainMachine,
			activeDirectoryFilter, searchScope, adminUsername, adminPassword, isContainerSearch,
			descriptionAttributeOverride);
	}

	public string GetMyDomainController(bool silent = true)
	{
		return Daldevel.RemoteDesktopManager.Managers.ActiveDirectoryManager.GetMyDomainController(silent);
	}

	public string GetMyDomainOrganizationalUnitDN(string organizationalUnit)
	{
		// Input without "DC=" triggers a root-entry lookup on the shared connection, so Connect
		// must have succeeded first.
		return Daldevel.RemoteDesktopManager.Managers.ActiveDirectoryManager.GetMyDomainOrganizationalUnitDN(organizationalUnit);
	}

	public string GetSyncConsoleLDAPHost(ActiveDirectoryDomainType domainType, string ldapDomain, bool isLDAPS, int customPort, string organizationalUnit)
	{
		return Daldevel.RemoteDesktopManager.Managers.ActiveDirectoryManager.GetSyncConsoleLDAPHost(domainType,
			ldapDomain, isLDAPS, customPort, organizationalUnit);
	}
}
