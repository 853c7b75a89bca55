/*
 * Loads smartcard certificates through a PKCS#11 module and picks the ones matching a connection's
 * user. Initialize must run first: it creates a temporary native settings instance, points it at
 * the module, reads the certificates into Smartcards and frees the instance. GetSmartcards then
 * prefers a certificate pinned by an encoded username, falls back to username and domain hints or
 * to the UPN, and records the first match in SelectedSmartcard.
 */
using System.Linq;
using Daldevel.Rdp.Native;

namespace RemoteConnections;

public class SmartcardContext(string pkcs11ModulePath)
{
    private string pkcs11ModulePath = pkcs11ModulePath;

    public NativeRdp.SmartCardCertInfo? SelectedSmartcard { get; private set; }

    public NativeRdp.SmartCardCertInfo[] Smartcards { get; private set; } = [];

    public void Initialize()
    {
        // With no module path, Smartcards stays empty, so later lookups return no certificates.
        if (string.IsNullOrEmpty(pkcs11ModulePath))
        {
            return;
        }

        IntPtr rdpSettings = IntPtr.Zero;
        try
        {
            rdpSettings = NativeRdp.CreateInstance();
            NativeRdp.SetValueForName(rdpSettings, NativeRdp.Settings.FreeRDP_Pkcs11Module, pkcs11ModulePath);
            Smartcards = NativeRdp.GetSmartCardCerts(rdpSettings, false);
        }
        finally
        {
            // The native instance is freed even when reading the certificates throws.
            if (rdpSettings != IntPtr.Zero)
            {
                NativeRdp.FreeInstance(rdpSettings);
            }
        }
    }

    public NativeRdp.SmartCardCertInfo? GetPinnedSmartcard(RDPSettings settings)
    {
        if (Smartcards.Length == 0 || string.IsNullOrEmpty(settings.Username))
        {
            return null;
        }

        // Only usernames produced by SmartcardUsernameCodec decode; the certificate is then
        // matched by its 20-byte hash, giving null if none matches.
        if (SmartcardUsernameCodec.TryDecode(settings.Username, out var hash))
        {
            return Smartcards.FirstOrDefault(x => x.Sha1Hash.SequenceEqual(hash));
        }

        return null;
    }

    public NativeRdp.SmartCardCertInfo[] GetSmartcards(RDPSettings settings)
    {
        // Returns the whole list unfiltered and leaves SelectedSmartcard unchanged.
        if (Smartcards.Length == 0 || string.IsNullOrEmpty(settings.Username))
        {
            return Smartcards;
        }

        var pinnedCert = GetPinnedSmartcard(settings);
        if (pinnedCert is not null)
        {
            // A pinned certificate wins over any hint matching.
            SelectedSmartcard = pinnedCert;
            return [pinnedCert];
        }
        else
        {
            var result = Array.Empty<NativeRdp.SmartCardCertInfo>();
            if (!string.IsNullOrEmpty(settings.Username) && !string.IsNullOrEmpty(settings.Domain))
            {
                // With a domain, both the user and domain hints must equal the trimmed settings,
                // ignoring case.
                result = Smartcards
                    .Where(x =>
                        x.UserHint.Equals(settings.Username.Trim(), StringComparison.OrdinalIgnoreCase) &&
                        x.DomainHint.Equals(settings.Domain.Trim(), StringComparison.OrdinalIgnoreCase))
                    .ToArray();
            }
            else if (!string.IsNullOrEmpty(settings.Username))
            {
                // Without a domain, the username is compared against each certificate's UPN
                // instead.
                result = Smartcards
                    .Where(x => x.Upn.Equals(settings.Username.Trim(), StringComparison.OrdinalIgnoreCase))
                    .ToArray();
            }

            // Null when nothing matched, which clears any earlier selection.
            SelectedSmartcard = result.FirstOrDefault();

            return result;
        }
    }
}
