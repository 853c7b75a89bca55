namespace RemoteDesktopManager.AzureAuth.Dto
{
    /// <summary>
    /// The options of the app's Azure sign-in, as its execution context hands them to the authenticator.
    /// </summary>
    public class AzureAuthenticationOptions
    {
    }
}

// The sign-in library's other namespaces, which IAzureAuthenticatorExecutionContext imports; nothing in them is used yet.
namespace RemoteDesktopManager.AzureAuth.Common { }
namespace RemoteDesktopManager.AzureAuth.Providers { }
