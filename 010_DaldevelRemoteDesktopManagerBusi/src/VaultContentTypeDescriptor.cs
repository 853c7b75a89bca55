/*
 * Records which kinds of entry one vault content type allows. Every flag starts true and can be
 * switched off only in an object initializer, because the setters are init-only.
 */
using Daldevel.Hub.Clients;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The kinds of entry that a kind of vault may hold.
    /// </summary>
    public class VaultContentTypeDescriptor(VaultContentType vaultContentType)
    {
        public VaultContentType VaultContentType => vaultContentType;

        public bool ContactTypeEnabled { get; init; } = true;

        public bool CredentialTypeEnabled { get; init; } = true;

        public bool DocumentTypeEnabled { get; init; } = true;

        public bool InformationTypeEnabled { get; init; } = true;

        public bool MacroScriptToolTypeEnabled { get; init; } = true;

        public bool SessionTypeEnabled { get; init; } = true;

        public bool VPNTypeEnabled { get; init; } = true;

        /// <summary>
        /// The answer comes from SessionTypeEnabled alone, whatever connection type is passed.
        /// </summary>
        public bool IsSupportedType(ConnectionType connectionType) => SessionTypeEnabled;
    }
}
