/*
 * Declares a set of Azure credential sources as bit flags, so one setting can enable several
 * sources at once.
 */
using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Each value is a distinct power of two, so sources combine with bitwise OR; for example
    /// AzureCLI | ClientSecret is 36. None (0) means no source is selected.
    /// </summary>
    [Flags]
    public enum AzureAuthenticationType
    {
        None = 0,
        // https://learn.microsoft.com/en-us/dotnet/api/azure.identity.visualstudiocredential
        VisualStudio = 1,
        // https://learn.microsoft.com/en-us/dotnet/api/azure.identity.visualstudiocodecredential
        VisualStudioCode = 2,
        // https://learn.microsoft.com/en-us/dotnet/api/azure.identity.azureclicredential
        AzureCLI = 4,
        // https://learn.microsoft.com/en-us/dotnet/api/azure.identity.azurepowershellcredential
        AzurePowerShell = 8,
        // https://learn.microsoft.com/en-us/dotnet/api/azure.identity.interactivebrowsercredential
        InteractiveBrowser = 16,
        // https://learn.microsoft.com/en-us/dotnet/api/azure.identity.clientsecretcredential
        ClientSecret = 32
    }
}
