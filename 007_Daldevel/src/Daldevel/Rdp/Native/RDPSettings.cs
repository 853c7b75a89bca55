/*
 * Holds the settings of one RDP session as typed properties and fills them from an NSDictionary
 * keyed by property name. The reflective constructor is the only mapping: a property's name is its
 * key, so adding or renaming a property changes which key is read, with no other edit needed.
 */
using System.Globalization;
using Foundation;

namespace Daldevel.Rdp.Native;

/// <summary>
/// The settings of one RDP session, as the app hands them to the helper: a dictionary whose keys are the property names.
/// </summary>
public class RDPSettings
{
    /// <summary>
    /// Leaves each property at its default: null strings, zero numbers and false flags.
    /// </summary>
    public RDPSettings()
    {
    }

    public RDPSettings(NSDictionary settings)
    {
        // GetProperties returns only public properties, and every property here has a public
        // setter, so each one is filled when its key is present.
        foreach (var property in typeof(RDPSettings).GetProperties())
        {
            // ObjectForKey gives null for a missing key, and the property then keeps its default.
            var value = settings.ObjectForKey(new NSString(property.Name));

            if (value != null)
            {
                // Numbers go through DoubleValue and Convert.ChangeType: 1 becomes true for a
                // bool, 1.6 becomes 2 for an int (rounded, so 2.5 gives 2), and 3389 becomes
                // "3389" for a string. Other objects go through their text, so "true" sets a bool
                // but "1" throws FormatException. A failed conversion throws and ends the
                // constructor.
                property.SetValue(this, value is NSNumber number
                    ? Convert.ChangeType(number.DoubleValue, property.PropertyType, CultureInfo.InvariantCulture)
                    : Convert.ChangeType(value.ToString(), property.PropertyType, CultureInfo.InvariantCulture));
            }
        }
    }

    public string Host { get; set; }
    public int Port { get; set; }
    public string Username { get; set; }
    public string Password { get; set; }
    public string Domain { get; set; }
    public bool EnableMstscCredentialParsing { get; set; }

    public int Width { get; set; }
    public int Height { get; set; }
    public bool OptimizeForRetinaDisplays { get; set; }
    public bool AutoScaleWithScreen { get; set; }
    /// <summary>
    /// This is the only double property, so a fraction such as 1.5 is kept, whereas the int scale
    /// factors get it rounded.
    /// </summary>
    public double ScaleFactor { get; set; }
    public int DesktopScaleFactor { get; set; }
    public int DeviceScaleFactor { get; set; }
    public int ColorDepth { get; set; }
    public int CodecLevel { get; set; }
    public bool SmartSizing { get; set; }
    public bool DynamicResolution { get; set; }
    public bool UseUnifiedMemory { get; set; }

    public string LogFilePath { get; set; }
    public string LogFileName { get; set; }

    public bool ConsoleMode { get; set; }
    public bool RestrictedAdminMode { get; set; }
    public string LoadBalanceInfo { get; set; }
    public bool UseTLS { get; set; }
    public bool UseNLA { get; set; }
    public bool UseRDP { get; set; }
    public int SSPIModule { get; set; }
    public string SSPIModulePath { get; set; }
    public int SSPIAuthPackage { get; set; }
    public string KerberosKdcUrl { get; set; }
    public string UserSpecifiedServerName { get; set; }
    public string PreConnectionBlob { get; set; }
    public string ClientHostname { get; set; }

    public bool NetworkAutoDetect { get; set; }
    /// <summary>
    /// The uint properties take no negative number, because Convert throws OverflowException for
    /// one.
    /// </summary>
    public uint NetworkConnectionType { get; set; }
    public uint PerformanceFlags { get; set; }
    public int TcpAcknowledgementTimeout { get; set; }
    public bool ForceIPv4 { get; set; }
    public bool EnableOpenH264Decoding { get; set; }
    public string OpenH264LibraryPath { get; set; }
    public bool BitmapPersistence { get; set; }
    public bool GlyphCacheEnabled { get; set; }
    public bool CompressionEnabled { get; set; }
    public uint CompressionLevel { get; set; }
    public int CoalesceMaxIntervalMs { get; set; }
    public bool CoalesceRegionUpdates { get; set; }
    public uint KeyboardLayout { get; set; }

    public bool RedirectClipboard { get; set; }
    public bool RedirectAllDrives { get; set; }
    public bool RedirectHomeDrive { get; set; }
    public bool RedirectPrinters { get; set; }
    public bool RedirectSmartcards { get; set; }
    public bool RedirectWebAuthn { get; set; }
    public bool RedirectAudio { get; set; }
    public bool RedirectCapture { get; set; }
    public string AlternateShell { get; set; }
    public string ShellWorkingDirectory { get; set; }

    public string GatewayHostname { get; set; }
    public int GatewayPort { get; set; }
    public string GatewayUsername { get; set; }
    public string GatewayPassword { get; set; }
    public string GatewayDomain { get; set; }
    public bool GatewayBypassLocal { get; set; }
    public bool GatewayHttpTransport { get; set; }
    public bool GatewayRPCTransport { get; set; }
    public string GatewayAccessToken { get; set; }

    public bool IsJumpHost { get; set; }
    public string NowAgentDvcPipeName { get; set; }

    public bool SmartcardLogonEnabled { get; set; }
    public string PKCS11ModulePath { get; set; }
    public string SmartcardContainerName { get; set; }
    public string SmartcardCertificateData { get; set; }
}
