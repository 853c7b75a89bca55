/*
 * Holds one shared LDAP connection and builds Active Directory search filters and LDAP URLs for
 * it. Connect replaces the static LdapConnection and must succeed before GetDomainComponent,
 * GetMyDomainOrganizationalUnitDN, GetDomainComputers or GetDomainGroups run, since they search
 * through it. Computer, group, printer and user filter strings start from a fixed object-class
 * term, and CreateOtherFilter merges in a user-supplied term. GetDomainComputers passes its filter
 * string through Parse, which recursively turns text into an LDAPFilter tree. It then pages
 * through the search results in blocks of 500.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Versioning;
using System.Security;
using System.Text;
using Core.Objects;
using Daldevel.NetworkManagement.LDAP;
using Daldevel.RemoteDesktopManager.AvaloniaUI.Helpers;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.RemoteDesktopManager.Managers;

public static class ActiveDirectoryManager
{
	/// <summary>
	/// Shared connection, null until Connect runs; every call to Connect replaces it, even when
	/// connecting then fails.
	/// </summary>
	public static LDAPConnection LdapConnection;

	public static IActiveDirectoryService.SearchScope ActiveDirectorySearchScopeToSearchScope(
		ActiveDirectorySearchScope activeDirectorySearchScope)
	{
		// Any enum value not matched below falls back to SUBTREE.
		var searchScope = IActiveDirectoryService.SearchScope.SUBTREE;

		switch (activeDirectorySearchScope)
		{
			case ActiveDirectorySearchScope.Base:
				searchScope = IActiveDirectoryService.SearchScope.BASE;
				break;

			case ActiveDirectorySearchScope.Subtree:
				searchScope = IActiveDirectoryService.SearchScope.SUBTREE;
				break;
		}

		return searchScope;
	}

	public static bool Connect(Connection connection)
	{
		// A fresh connection object is created on each call, so earlier settings are not carried
		// over.
		LdapConnection = new LDAPConnection();

		var host = connection.Sync.Host;
		var port = connection.Sync.ActiveDirectoryLDAPSCustomPort;
		var isLDAPS = connection.Sync.ActiveDirectoryIsLDAPS;
		// Keeps only the part after the last backslash, so a "CORP\admin" style name logs in as
		// "admin"; a name without a backslash is used whole.
		LdapConnection.Login = connection.Sync.UserName?.Split("\\").Last();
		LdapConnection.Password = connection.Sync.Password;
		// Keeps only the part before the first backslash of the configured domain.
		LdapConnection.Domain = connection.Sync.Domain?.Split("\\").First();

		// Check if a domain selection is made (as an alternative to using the host).
		if (connection.Sync.DomainControllerSelection == ActiveDirectoryDomainType.Domain)
		{
			// In domain mode, Host may hold several lines; only the first is parsed as an LDAP
			// URL, and its host and port replace the configured ones.
			LDAPUrl ldapsUrl = new LDAPUrl(connection.Sync.Host.Split("\n").First());
			host = ldapsUrl.Host;
			port = ldapsUrl.Port;

			if (isLDAPS && port == 389)
			{
				port = 636;
			}
			
			// A secure URL scheme turns SSL on even if the LDAPS setting is off; the setting can
			// never turn it off here.
			isLDAPS |= ldapsUrl.IsSecure;
		}

		LdapConnection.Host = host;
		LdapConnection.Port = port;
		LdapConnection.UseSSL = isLDAPS;

		// Connect, LoadRootDSE and Bind run in this order. The first non-zero result code is shown
		// to the user, and the method returns false without trying the later steps.
		LDAPResult result = LdapConnection.Connect();
		
		if (result.ResultCode != 0)
		{
			ActiveDirectoryHelper.ShowLDAPErrorMessage(result);
			return false;
		}

		result = LdapConnection.LoadRootDSE();
		
		if (result.ResultCode != 0)
		{
			ActiveDirectoryHelper.ShowLDAPErrorMessage(result);
			return false;
		}

		result = LdapConnection.Bind();
		
		if (result.ResultCode != 0)
		{
			ActiveDirectoryHelper.ShowLDAPErrorMessage(result);
			return false;
		}

		return true;
	}

	public static long? ConvertADSLargeIntegerToLong(object adsLargeInteger)
	{
		try
		{
			// Reads HighPart and LowPart by late-bound property access, so any object exposing
			// these two int properties is accepted.
			int highPart = (int)adsLargeInteger.GetType().InvokeMember("HighPart",
				System.Reflection.BindingFlags.GetProperty, null, adsLargeInteger, null);
			int lowPart = (int)adsLargeInteger.GetType().InvokeMember("LowPart",
				System.Reflection.BindingFlags.GetProperty, null, adsLargeInteger, null);
			// The low word is reinterpreted as unsigned and the high word is scaled by 2^32. For
			// example, HighPart 1 and LowPart -1 give 4294967296 + 4294967295 = 8589934591.
			return highPart * ((long)uint.MaxValue + 1) + (uint)lowPart;
		}
		catch (Exception ex)
		{
			// A null argument, a missing property or a non-int value ends up here; the error is
			// logged without a prompt and null is returned.
			BusinessManager.LogService.LogSilentError(ex);
			return null;
		}
	}

	public static string CreateComputersFilter(ActiveDirectoryFilter activeDirectoryFilter)
	{
		// In Other mode the stored filter text is returned verbatim, with no object-class term
		// added.
		if (activeDirectoryFilter is { FilterMode: ActiveDirectoryFilterMode.Other })
		{
			return activeDirectoryFilter.OtherFilter;
		}

		var computerFilter = new StringBuilder("(objectClass=Computer)");

		if (activeDirectoryFilter == null)
		{
			return computerFilter.ToString();
		}

		if (activeDirectoryFilter.ComputerType == ActiveDirectoryComputerType.Server)
		{
			// The base term's second character is 'o', so "(&" is always inserted here. The AND
			// group is left open, and CreateOtherFilter closes it because the text then contains
			// "(&".
			if (computerFilter[1] != '&')
			{
				computerFilter.Insert(0, "(&");
			}

			computerFilter.Append("(operatingSystem=*server*)");
		}

		return CreateOtherFilter(activeDirectoryFilter, computerFilter);
	}

	public static string CreateGroupsFilter(ActiveDirectoryFilter activeDirectoryFilter, bool isContainerSearch)
	{
		if (activeDirectoryFilter is { FilterMode: ActiveDirectoryFilterMode.Other })
		{
			return activeDirectoryFilter.OtherFilter;
		}

		// For a container search, the result starts with an OR over organizational units, groups
		// and containers; otherwise it starts with a single group class term.
		var groupFilter = isContainerSearch
			? new StringBuilder("(|(objectClass=organizationalUnit)(objectClass=group)(objectClass=Container))")
			: new StringBuilder("(objectClass=Group)");

		if (activeDirectoryFilter == null)
		{
			return groupFilter.ToString();
		}

		return CreateOtherFilter(activeDirectoryFilter, groupFilter);
	}

	/// <summary>
	/// Appends OtherFilter as an extra AND term to builder. For example, "(objectClass=Computer)"
	/// with OtherFilter "cn=web*" becomes "(&amp;(objectClass=Computer)(cn=web*))". A null builder
	/// starts empty.
	/// </summary>
	public static string CreateOtherFilter(ActiveDirectoryFilter activeDirectoryFilter, StringBuilder builder)
	{
		if (activeDirectoryFilter is { FilterMode: ActiveDirectoryFilterMode.Other })
		{
			return activeDirectoryFilter.OtherFilter;
		}

		if (builder == null)
		{
			builder = new StringBuilder();
		}

		if (activeDirectoryFilter == null)
		{
			return builder.ToString();
		}

		if (!string.IsNullOrEmpty(activeDirectoryFilter.OtherFilter))
		{
			// "(&" is added only when the builder does not already open with it, so a builder that
			// already starts an AND group, such as the user filter, keeps a single group.
			if (builder.Length > 0 && builder[1] != '&')
			{
				builder.Insert(0, "(&");
			}

			builder.Append("(" + activeDirectoryFilter.OtherFilter.Trim() + ")");
		}

		// Any "(&" in the text gets exactly one closing parenthesis here, which also closes groups
		// that the callers left open.
		if (builder.ToString().Contains("(&"))
		{
			builder.Append(')');
		}

		return builder.ToString();
	}

	public static string CreatePrintersFilter(ActiveDirectoryFilter activeDirectoryFilter)
	{
		if (activeDirectoryFilter is { FilterMode: ActiveDirectoryFilterMode.Other })
		{
			return activeDirectoryFilter.OtherFilter;
		}

		var printerFilter = new StringBuilder("(objectClass=printQueue)");

		if (activeDirectoryFilter == null)
		{
			return printerFilter.ToString();
		}

		return CreateOtherFilter(activeDirectoryFilter, printerFilter);
	}

	public static string CreateUsersFilter(ActiveDirectoryFilter activeDirectoryFilter)
	{
		if (activeDirectoryFilter is { FilterMode: ActiveDirectoryFilterMode.Other })
		{
			return activeDirectoryFilter.OtherFilter;
		}

		// This AND group is deliberately left unclosed; the null branch below or CreateOtherFilter
		// adds the final ')'.
		var userFilter = new StringBuilder("(&(objectClass=user)(objectCategory=person)");

		if (activeDirectoryFilter == null)
		{
			userFilter.Append(')');
			return userFilter.ToString();
		}

		return CreateOtherFilter(activeDirectoryFilter, userFilter);
	}

	public static string DomainMachineToLdapDomain(string domainMachine, bool isLDAPS, int ldapsPort,
		string organizationalUnitContainerDn = "")
	{
		if (string.IsNullOrEmpty(domainMachine))
		{
			return string.Empty;
		}

		var ldapDomain = "LDAP://" + domainMachine;

		if (isLDAPS)
		{
			if (ldapsPort > 0)
			{
				ldapDomain += ":" + ldapsPort;
			}
			else
			{
				ldapDomain += ":636";
			}
		}

		if (!string.IsNullOrEmpty(organizationalUnitContainerDn))
		{
			ldapDomain += "/" + organizationalUnitContainerDn;
		}

		return ldapDomain;
	}

	public static string GetDomainComponent()
	{
		// Base-scope search at the empty DN, which reads the server's root entry; the filter is
		// needed by the Search signature.
		LDAPFilter dcTestFilter = new LDAPFilter()
		{
			FilterType = LDAPFilterType.EqualityMatch,
			AttributeName = "dn",
			AttributeValue = String.Empty
		};

		LDAPEntry baseEntry = LdapConnection.Search(String.Empty, LDAPScope.BASE, dcTestFilter)
			.Entries.FirstOrDefault();
		if (baseEntry == null)
			return String.Empty;

		// Returns the root entry's defaultNamingContext as text, or an empty string when the entry
		// or the value is absent.
		if (baseEntry.Properties["defaultNamingContext"].Value is not null)
		{
			return baseEntry.Properties["defaultNamingContext"].Value.ToString();
		}

		return string.Empty;
	}

	/// <summary>
	/// Retrieves computers from the specified Active Directory domain based on the given filter and search scope.
	/// </summary>
	/// <param name="ldapDomain">The LDAP domain to search for computers.</param>
	/// <param name="activeDirectoryFilter">The filter to apply when searching for computers.</param>
	/// <param name="searchScope">The search scope to use when searching for computers.</param>
	/// <param name="resolveIPAddress">Whether to resolve IP addresses for the computers.</param>
	/// <param name="adminUsername">The username of the administrator to use when connecting to the domain.</param>
	/// <param name="adminPassword">The password of the administrator to use when connecting to the domain.</param>
	/// <returns>
	/// A tuple containing an array of ActiveDirectoryComputer objects and a boolean indicating whether the operation succeeded.
	/// </returns>
	public static (ActiveDirectoryComputer[] computers, bool success) GetDomainComputers(string ldapDomain,
		ActiveDirectoryFilter activeDirectoryFilter,
		IActiveDirectoryService.SearchScope searchScope = IActiveDirectoryService.SearchScope.SUBTREE,
		bool resolveIPAddress = false, string adminUsername = "", SecureString adminPassword = null,
		string descriptionAttributeOverride = "")
	{
		// An empty domain returns an empty array with success false; no search is made.
		if (string.IsNullOrEmpty(ldapDomain))
		{
			return (Array.Empty<ActiveDirectoryComputer>(), false);
		}

		List<ActiveDirectoryComputer> computers = new List<ActiveDirectoryComputer>();

		// The filter string must start with '(' and end with ')', since the next call drops those
		// two characters by position.
		string computerFilterString = CreateComputersFilter(activeDirectoryFilter);
		// Exclude first '(' and last ')' because the filter constructor requires to not contain any.
		LDAPFilter computerFilter = Parse(computerFilterString, 1,
			computerFilterString.Length - 1, 0);

		// The domain's own path (LDAP://host/OU=...,DC=...) is where the search starts, else the whole domain.
		string searchBase = new LDAPUrl(ldapDomain.Split("\n").First()).DN;

		// Scope BASE maps to LDAP base scope, and anything else to subtree; results are fetched in
		// pages of 500 entries.
		foreach (var computerLdapEntry in LdapConnection.Search(string.IsNullOrEmpty(searchBase) ? LdapConnection.DefaultNamingContext : searchBase,
			         searchScope == IActiveDirectoryService.SearchScope.BASE ? LDAPScope.BASE : LDAPScope.SUBTREE, computerFilter, pageSize: 500).Entries)
		{
			computers.Add(new ActiveDirectoryComputer(computerLdapEntry));
		}

		if (BusinessManager.OptionService.IsDebugLevel(DebugLevel.Verbose))
		{
			BusinessManager.LogService.LogDebug(string.Format("GetDomainComputers: {0} computers found", computers.Count),
				DebugLevel.Verbose);
		}

		return (computers.ToArray(), true);
	}

	public static (ActiveDirectoryGroup[] groups, bool success) GetDomainGroups(string domainMachine,
		ActiveDirectoryFilter activeDirectoryFilter = null,
		IActiveDirectoryService.SearchScope searchScope = IActiveDirectoryService.SearchScope.SUBTREE,
		string adminUsername = "", SecureString adminPassword = null, bool isContainerSearch = false,
		string descriptionAttributeOverride = "")
	{
		// domainMachine is only checked for emptiness; the search itself always starts at the
		// connection's default naming context.
		if (string.IsNullOrEmpty(domainMachine))
		{
			return (Array.Empty<ActiveDirectoryGroup>(), false);
		}

		List<ActiveDirectoryGroup> groups = new List<ActiveDirectoryGroup>();
		
		List<LDAPFilter> objectClassFilters = new List<LDAPFilter>();

		// Builds an OR of objectClass equality tests, one for each name in
		// IActiveDirectoryService.containers.
		foreach (string container in IActiveDirectoryService.containers)
		{
			objectClassFilters.Add(new LDAPFilter()
			{
				FilterType = LDAPFilterType.EqualityMatch,
				AttributeName = "objectClass",
				AttributeValue = container
			});
		}

		LDAPFilter filter = new LDAPFilter()
		{
			FilterType = LDAPFilterType.Or,
			FilterComponents = objectClassFilters.ToArray()
		};
		
		foreach (var groupEntry in LdapConnection.Search(LdapConnection.DefaultNamingContext, searchScope == IActiveDirectoryService.SearchScope.BASE ? LDAPScope.BASE : LDAPScope.SUBTREE, filter, pageSize: 500).Entries)
		{
			groups.Add(new ActiveDirectoryGroup(groupEntry, String.Empty));
		}

		if (BusinessManager.OptionService.IsDebugLevel(DebugLevel.Verbose))
		{
			BusinessManager.LogService.LogDebug(string.Format("GetDomainGroups: {0} groups found", groups.Count),
				DebugLevel.Verbose);
		}

		return (groups.ToArray(), true);
	}

	/// <summary>
	/// Always returns an empty string; silent is not read.
	/// </summary>
	public static string GetMyDomainController(bool silent = true)
	{
		return string.Empty;
	}

	public static string GetMyDomainOrganizationalUnitDN(string organizationalUnit)
	{
		if (string.IsNullOrEmpty(organizationalUnit))
		{
			return string.Empty;
		}

		// A value that already names domain components ("DC=", compared case-insensitively) is
		// treated as a full DN and returned unchanged.
		if (organizationalUnit.Contains("DC=", StringComparison.CurrentCultureIgnoreCase))
		{
			return organizationalUnit;
		}

		// Appends the default naming context, for example "OU=Servers" plus "DC=corp,DC=local". If
		// no naming context is found, the result ends with a bare comma.
		return organizationalUnit + "," + GetDomainComponent();
	}

	public static string GetSyncConsoleLDAPHost(ActiveDirectoryDomainType domainType, string ldapDomain, bool isLDAPS, int customPort,
		string organizationalUnit)
	{
		// Url mode builds a URL from the parts, Domain mode passes the stored text through, and
		// any other mode yields an empty string.
		return domainType switch
		{
			ActiveDirectoryDomainType.Url => ActiveDirectoryManager.DomainMachineToLdapDomain(ldapDomain, isLDAPS, customPort,
				organizationalUnit),
			ActiveDirectoryDomainType.Domain => ldapDomain,
			_ => String.Empty
		};
	}
	
	/// <summary>
	/// Parses a string representation of an LDAP filter into an LDAPFilter object.
	/// </summary>
	/// <param name="filterString">The string representation of the LDAP filter.</param>
	/// <param name="startPos">The starting position in the filter string.</param>
	/// <param name="endPos">The ending position in the filter string.</param>
	/// <returns>An LDAPFilter object representing the parsed filter.</returns>
	public static LDAPFilter Parse(string filterString, int startPos, int endPos, int depth)
	{
		// Parses the half-open range [startPos, endPos). Nesting deeper than 100 levels, an empty
		// range, an unknown type, an unbalanced parenthesis or a missing operator all yield the
		// same fallback equality filter on cn.
		if (depth > 100)
		{
			return new LDAPFilter()
			{
				FilterType = LDAPFilterType.EqualityMatch, AttributeName = "cn", AttributeValue = String.Empty
			};
		}
		
		if (startPos >= endPos)
		{
			return new LDAPFilter()
			{
				FilterType = LDAPFilterType.EqualityMatch, AttributeName = "cn", AttributeValue = String.Empty
			};
		}
	
		(LDAPFilterType filterType, bool success) = DetermineFilterType(filterString, startPos);
		if (!success)
		{
			return new LDAPFilter()
			{
				FilterType = LDAPFilterType.EqualityMatch, AttributeName = "cn", AttributeValue = String.Empty
			};
		}
	
		switch (filterType)
		{
			case LDAPFilterType.And:
			case LDAPFilterType.Or:
			case LDAPFilterType.Not:
				LDAPFilter composite = new LDAPFilter() { FilterType = filterType };
				// Skips the operator character, plus a leading '(' when present. The top-level
				// call starts on the operator, while nested calls start on the parenthesis.
				int compositeStart = startPos + (filterString[startPos] == '(' ? 2 : 1);
				List<LDAPFilter> components = new List<LDAPFilter>();
				
				while (compositeStart < endPos)
				{
					// Each child runs from its opening '(' up to, but not including, its matching
					// ')'. For "(&(a=1)(b=2))" the children are "(a=1" and "(b=2".
					int matchingParenthesis = FindMatchingParenthesis(filterString, compositeStart, endPos);
					if (matchingParenthesis == -1)
					{
						return new LDAPFilter()
						{
							FilterType = LDAPFilterType.EqualityMatch, AttributeName = "cn", AttributeValue = String.Empty
						};
					}
	
					LDAPFilter subFilter = Parse(filterString, compositeStart, matchingParenthesis, depth + 1);
					components.Add(subFilter);
					// Moves past the child's closing parenthesis to the next child; any text
					// between children is treated as the start of another child.
					compositeStart = matchingParenthesis + 1;
				}
	
				composite.FilterComponents = components.ToArray();
				return composite;
			case LDAPFilterType.Substrings:
			case LDAPFilterType.EqualityMatch:
				// The attribute name starts at startPos and may include the child's leading '(',
				// which the Trim calls below remove.
				int equalPos = filterString.IndexOf('=', startPos);
				if (equalPos == -1 || equalPos >= endPos)
				{
					return new LDAPFilter()
					{
						FilterType = LDAPFilterType.EqualityMatch, AttributeName = "cn", AttributeValue = String.Empty
					};
				}
	
				string attributeName = filterString.Substring(startPos, equalPos - startPos);
				string attributeValue = filterString.Substring(equalPos + 1, endPos - equalPos - 1).Trim('(').Trim(')');
				if (attributeValue.Contains('*'))
				{
					// A value with '*' only at one end or in the middle is split into an initial
					// and a final part. For example, "web*" gives SubInitial "web", and "*web"
					// gives SubFinal "web".
					if (!attributeValue.StartsWith('*') || !attributeValue.EndsWith('*'))
					{
						string[] attrValueSplit = attributeValue.Split('*');
						return new LDAPFilter()
						{
							FilterType = filterType,
							AttributeName = attributeName.Trim('(').Trim(')'),
							SubFinal = attrValueSplit[1].Length > 0 ? attrValueSplit[1] : null,
							SubInitial = attrValueSplit[0].Length > 0 ? attrValueSplit[0] : null,
						};
					}
				}
				
				// Values wrapped in '*' on both sides, such as "*server*", reach this point as
				// Substrings with AttributeValue "server" once the stars are trimmed.
				return new LDAPFilter()
				{
					FilterType = filterType,
					AttributeName = attributeName.Trim('(').Trim(')'),
					AttributeValue = attributeValue.Trim('*')
				};
			case LDAPFilterType.Present:
				// For a presence test such as "mail=*", only the attribute name before '=' is
				// kept.
				equalPos = filterString.IndexOf('=', startPos);
				if (equalPos == -1 || equalPos >= endPos)
				{
					return new LDAPFilter()
					{
						FilterType = LDAPFilterType.EqualityMatch, AttributeName = "cn", AttributeValue = String.Empty
					};
				}
	
				attributeName = filterString.Substring(startPos, equalPos - startPos);
				return new LDAPFilter()
				{
					FilterType = filterType,
					AttributeName = attributeName.Trim('(').Trim(')')
				};
			case LDAPFilterType.LessOrEqual:
				// The two-character operator is skipped, so the value starts right after "<=".
				equalPos = filterString.IndexOf("<=", startPos);
				if (equalPos == -1 || (equalPos >= endPos))
				{
					return new LDAPFilter()
					{
						FilterType = LDAPFilterType.EqualityMatch, AttributeName = "cn", AttributeValue = String.Empty
					};
				}
	
				attributeName = filterString.Substring(startPos, equalPos - startPos);
				attributeValue = filterString.Substring(equalPos + 2, endPos - equalPos - 2);
				return new LDAPFilter()
				{
					FilterType = filterType,
					AttributeName = attributeName.Trim('(').Trim(')'),
					AttributeValue = attributeValue.Trim('(').Trim(')')
				};
			case LDAPFilterType.GreaterOrEqual:
				equalPos = filterString.IndexOf(">=", startPos);
				if (equalPos == -1 || (equalPos >= endPos))
				{
					return new LDAPFilter()
					{
						FilterType = LDAPFilterType.EqualityMatch, AttributeName = "cn", AttributeValue = String.Empty
					};
				}
	
				attributeName = filterString.Substring(startPos, equalPos - startPos);
				attributeValue = filterString.Substring(equalPos + 2, endPos - equalPos - 2);
				return new LDAPFilter()
				{
					FilterType = filterType,
					AttributeName = attributeName.Trim('(').Trim(')'),
					AttributeValue = attributeValue.Trim('(').Trim(')')
				};
			case LDAPFilterType.ApproxMatch:
				equalPos = filterString.IndexOf("~=", startPos);
				if (equalPos == -1 || (equalPos >= endPos))
				{
					return new LDAPFilter()
					{
						FilterType = LDAPFilterType.EqualityMatch, AttributeName = "cn", AttributeValue = String.Empty
					};
				}
	
				attributeName = filterString.Substring(startPos, equalPos - startPos);
				attributeValue = filterString.Substring(equalPos + 2, endPos - equalPos - 2);
				return new LDAPFilter()
				{
					FilterType = filterType,
					AttributeName = attributeName.Trim('(').Trim(')'),
					AttributeValue = attributeValue.Trim('(').Trim(')')
				};
			case LDAPFilterType.ExtensibleMatch:
				equalPos = filterString.IndexOf(":=", startPos);
				if (equalPos == -1 || (equalPos >= endPos))
				{
					return new LDAPFilter()
					{
						FilterType = LDAPFilterType.EqualityMatch, AttributeName = "cn", AttributeValue = String.Empty
					};
				}
	
				// The text before ":=" is split on ':'. For example, "member:dn:rule" gives
				// AttributeName "member", DNAttributes true and MatchingRuleID "rule".
				var matchRuleSplit = filterString.Substring(startPos, equalPos - startPos).Split(':');
				attributeValue = filterString.Substring(equalPos + 2, endPos - equalPos - 2);
				return new LDAPFilter()
				{
					FilterType = filterType,
					AttributeName = matchRuleSplit[0].Trim('(').Trim(')'),
					DNAttributes = matchRuleSplit[1].Equals("dn"),
					MatchingRuleID = matchRuleSplit.Last(),
					AttributeValue = attributeValue.Trim('(').Trim(')')
				};
	
			// Any other type returns a filter carrying only its type.
			default:
				return new LDAPFilter()
				{
					FilterType = filterType
				};
		}
	}
	
	/// <summary>
	/// Determines the type of LDAP filter based on the filter string and the starting position.
	/// </summary>
	/// <param name="filterString">The string representation of the LDAP filter.</param>
	/// <param name="startPos">The starting position in the filter string.</param>
	/// <returns>The type of LDAP filter.</returns>
	private static (LDAPFilterType filterType, bool success) DetermineFilterType(string filterString, int startPos)
	{
		// Only the first character decides And, Or, Not, or a leading-star substring; every other
		// case inspects the text up to the next ')'.
		char filterType = filterString[startPos];
		switch (filterType)
		{
			case '&':
				return (LDAPFilterType.And, true);
			case '|':
				return (LDAPFilterType.Or, true);
			case '!':
				return (LDAPFilterType.Not, true);
			case '*':
				return (LDAPFilterType.Substrings, true);
			case '(':
				// Leading parentheses are skipped one at a time until an operator or an attribute
				// character is reached.
				return DetermineFilterType(filterString, startPos + 1);
			default:
			{
				string filterTypeString = filterString.Substring(startPos);
				var closingParenthesis = filterTypeString.IndexOf(')');
				filterTypeString = closingParenthesis >= 0 ? filterTypeString.Substring(0, closingParenthesis) : filterTypeString;
				
				// Extensible, approximate and presence checks run before '>=' and '<='. Because of
				// this order, "cn=*" is classed as Present and not as Substrings.
				if (filterTypeString.Contains(":="))
				{
					return (LDAPFilterType.ExtensibleMatch, true);
				}

				if (filterTypeString.Contains("~="))
				{
					return (LDAPFilterType.ApproxMatch, true);
				}

				if (filterTypeString.EndsWith("=*"))
				{
					return (LDAPFilterType.Present, true);
				}

				if (filterTypeString.Contains(">="))
				{
					return (LDAPFilterType.GreaterOrEqual, true);
				}

				if (filterTypeString.Contains("<="))
				{
					return (LDAPFilterType.LessOrEqual, true);
				}

				// Text with no '=' at all fails, and Parse returns its fallback filter.
				var split = filterTypeString.Split('=');

				if (split.Length < 2)
				{
					return (LDAPFilterType.EqualityMatch, false);
				}

				// A star at either end of the value marks a substring filter, while a star only in
				// the middle falls through to EqualityMatch.
				if (split[1].StartsWith('*') || split[1].EndsWith('*'))
				{
					return (LDAPFilterType.Substrings, true);
				}

				return (LDAPFilterType.EqualityMatch, true);
			}
		}
	}
	
	/// <summary>
	/// Finds the matching parenthesis for a given starting position in a string.
	/// </summary>
	/// <param name="filterString">The string to search for a matching parenthesis.</param>
	/// <param name="startPos">The starting position to search for a matching parenthesis.</param>
	/// <param name="endPos">The ending position to search for a matching parenthesis.</param>
	/// <returns>The position of the matching parenthesis if found, otherwise -1.</returns>
	private static int FindMatchingParenthesis(string filterString, int startPos, int endPos)
	{
		// Tracks nesting depth and returns the index where depth first returns to zero after a
		// ')'. For example, scanning "(a)(b)" from 0 gives 2, and -1 is returned when no balanced
		// group closes before endPos.
		int count = 0;
		for (int i = startPos; i < endPos; i++)
		{
			if (filterString[i] == '(')
			{
				count++;
			}

			if (filterString[i] == ')')
			{
				count--;
				if (count == 0)
				{
					return i;
				}
			}
		}

		return -1;
	}
}
