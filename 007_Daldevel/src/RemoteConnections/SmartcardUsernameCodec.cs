/*
 * Converts a 20-byte certificate hash to a username string and back. Encoding builds a 21-byte
 * payload, version byte 1 followed by the hash, writes it as unpadded base64url and adds the
 * "SC1:" prefix. Since 21 bytes are a whole number of 3-byte groups, the text is 28 characters, so
 * every encoded name is 32 characters long. Decoding reverses these steps and returns false for
 * any other prefix, malformed base64, payload length or version byte.
 */
using System.Diagnostics.CodeAnalysis;

namespace RemoteConnections;

public class SmartcardUsernameCodec
{
    private const string Prefix = "SC1:"; // version tag for future-proofing

    public static string Encode(byte[] hash)
    {
        // Any hash that is not 20 bytes gives an empty string instead of an encoded name.
        return TryEncode(hash, out var result)
            ? result
            : string.Empty;
    }

    public static bool TryEncode(byte[] hash, [NotNullWhen(true)] out string? result)
    {
        result = null;

        if (hash.Length != 20)
        {
            return false;
        }

        var payload = new byte[1 + 20];
        payload[0] = 1; // payload version
        Buffer.BlockCopy(hash, 0, payload, 1, 20);

        var base64url = ToBase64Url(payload);
        result = $"{Prefix}{base64url}";

        return true;
    }

    public static bool TryDecode(string username, [NotNullWhen(true)] out byte[]? result)
    {
        result = null;

        // The prefix check is ordinal and case-sensitive, so "sc1:" is rejected.
        if (string.IsNullOrEmpty(username) ||
            !username.StartsWith(Prefix, StringComparison.Ordinal))
        {
            return false;
        }

        var base64url = username[Prefix.Length..];

        byte[] raw;
        // Malformed base64 makes Convert throw; that is caught and reported as false.
        try
        {
            raw = FromBase64Url(base64url);
        }
        catch
        {
            return false;
        }

        // Both the 21-byte length and version byte 1 must match before the hash is copied out.
        if (raw.Length != 1 + 20 || raw[0] != 1)
        {
            return false;
        }

        result = new byte[20];
        Buffer.BlockCopy(raw, 1, result, 0, 20);
        return true;
    }

    // --- Base64URL helpers (RFC 4648 §5) ---

    private static string ToBase64Url(byte[] data)
    {
        // Standard Base64 then URL-safe + no padding
        return Convert.ToBase64String(data)
            .Replace("+", "-")
            .Replace("/", "_")
            .TrimEnd('=');
    }

    private static byte[] FromBase64Url(string s)
    {
        // Restore Base64: URL-safe -> standard, add '=' padding for full quads
        s = s.Replace("-", "+").Replace("_", "/");

        // Restores padding from the length: 26 characters leave remainder 2 and get "==", 27 leave
        // 3 and get "=", and a multiple of 4, such as the 28 produced by Encode, gets none.
        switch (s.Length % 4)
        {
            case 2: s += "=="; break;
            case 3: s += "="; break;
            // case 0: nothing to add
            // case 1 would be malformed, so we'll just let Convert throw
        }

        return Convert.FromBase64String(s);
    }
}
