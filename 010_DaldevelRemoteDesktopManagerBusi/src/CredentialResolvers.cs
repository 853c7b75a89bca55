/*
 * Each credential choice gets its own resolver type, so choices can be told apart by type. Seven
 * of them add nothing to the base resolver and behave exactly like it. The none resolver hides
 * whatever credentials it was given: its user name, domain and password read as empty strings, and
 * it never asks for credentials.
 */
using Daldevel.RemoteDesktopManager.Managers;

// The fixed credential choices of an entry; each reads the credentials it is given.
namespace Daldevel.RemoteDesktopManager.Business
{
    public class CredentialMyPersonalCredentialResolver(ConnectionEngine engine, CredentialsConnection credentials) : CredentialResolver(engine, credentials);
    public class CredentialPersonalCredentialResolver(ConnectionEngine engine, CredentialsConnection credentials) : CredentialResolver(engine, credentials);
    public class CredentialInheritedResolver(ConnectionEngine engine, CredentialsConnection credentials) : CredentialResolver(engine, credentials);
    public class CredentialParentResolver(ConnectionEngine engine, CredentialsConnection credentials) : CredentialResolver(engine, credentials);
    public class CredentialPAMCredentialResolver(ConnectionEngine engine, CredentialsConnection credentials) : CredentialResolver(engine, credentials);
    public class CredentialMyPrivilegedAccountResolver(ConnectionEngine engine, CredentialsConnection credentials) : CredentialResolver(engine, credentials);
    public class CredentialLinkedHostCredentialResolver(ConnectionEngine engine, CredentialsConnection credentials) : CredentialResolver(engine, credentials);

    /// <summary>
    /// The "none" choice: no credentials, so nothing to ask for.
    /// </summary>
    public class CredentialNoneResolver(ConnectionEngine engine, CredentialsConnection credentials) : CredentialResolver(engine, credentials)
    {
        public override string Domain => string.Empty;

        public override string Password => string.Empty;

        public override string UserName => string.Empty;

        /// <summary>
        /// Overrides the base check, so even credentials with PromptForCredential or
        /// PromptForPassword set cause no prompt.
        /// </summary>
        public override bool HasPromptForCredentials(Connection connection) => false;
    }
}
