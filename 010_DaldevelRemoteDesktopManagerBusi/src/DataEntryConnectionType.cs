/*
 * Lists the kinds a data entry can have. Each member's number follows its position, with
 * WebBrowserUrl as 0, so inserting or moving a member renumbers every member after it.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The kind of a data entry.
    /// </summary>
    public enum DataEntryConnectionType
    {
        WebBrowserUrl,
        Alarm,
        Bank,
        CreditCard,
        Credential,
        DriverLicense,
        Other,
        DoorCode,
        Email,
        IPList,
        ITAsset,
        Passport,
        SafeDeposit,
        SecureNote,
        Web,
        Software,
        SocialSecurityNumber,
        Membership,
        WiFi,
        CryptoColdStorage,
        DomainRegistrar,
        FireArm,
        InsuranceNumber,
        Vehicle,
        OTP,
        WebBrowser,
        General
    }
}
