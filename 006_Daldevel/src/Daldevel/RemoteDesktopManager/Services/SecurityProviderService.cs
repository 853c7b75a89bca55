/*
 * Publishes the security provider list and provider creation as ISecurityProviderService by
 * forwarding to SecurityProviderManager. Reads of Providers reflect whatever the manager returns
 * at that moment, and creating a provider by name is entirely the manager's work.
 */
using System;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class SecurityProviderService : ISecurityProviderService
    {
        public ISecurityProvider[] Providers
        {
            get { return SecurityProviderManager.Providers; }
        }

        public String ServiceName
        {
            get { return "SecurityProviderService"; }
        }

        public ISecurityProvider CreateSecurityProvider(string securityProviderName)
        {
            return SecurityProviderManager.CreateSecurityProvider(securityProviderName);
        }
    }
}
