// The kinds of data entry.
namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Each class here only fixes the kind passed to DataEntryConnectionTypeDescriptor. Everything
    /// else comes unchanged from the base: the TypeID built from that kind and SubType, the empty
    /// copy actions, and the exported rows of user name, domain, password and note.
    /// </summary>
    public class DataEntryAlarmConnectionTypeDescriptor() : DataEntryConnectionTypeDescriptor(DataEntryConnectionType.Alarm);
    public class DataEntryBankConnectionTypeDescriptor() : DataEntryConnectionTypeDescriptor(DataEntryConnectionType.Bank);
    /// <summary>
    /// IsOfType on this descriptor matches only CreditCard, together with a sub-kind that IsSubType
    /// accepts.
    /// </summary>
    public class DataEntryCreditCardConnectionTypeDescriptor() : DataEntryConnectionTypeDescriptor(DataEntryConnectionType.CreditCard);
    public class DataEntryCredentialConnectionTypeDescriptor() : DataEntryConnectionTypeDescriptor(DataEntryConnectionType.Credential);
    public class DataEntryDriverLicenseConnectionTypeDescriptor() : DataEntryConnectionTypeDescriptor(DataEntryConnectionType.DriverLicense);
    public class DataEntryOtherConnectionTypeDescriptor() : DataEntryConnectionTypeDescriptor(DataEntryConnectionType.Other);
    public class DataEntryDoorCodeConnectionTypeDescriptor() : DataEntryConnectionTypeDescriptor(DataEntryConnectionType.DoorCode);
    /// <summary>
    /// The class name says EmailAccount, but the kind is DataEntryConnectionType.Email.
    /// </summary>
    public class DataEntryEmailAccountConnectionTypeDescriptor() : DataEntryConnectionTypeDescriptor(DataEntryConnectionType.Email);
    public class DataEntryIPListConnectionTypeDescriptor() : DataEntryConnectionTypeDescriptor(DataEntryConnectionType.IPList);
    public class DataEntryITAssetConnectionTypeDescriptor() : DataEntryConnectionTypeDescriptor(DataEntryConnectionType.ITAsset);
    public class DataEntryPassportConnectionTypeDescriptor() : DataEntryConnectionTypeDescriptor(DataEntryConnectionType.Passport);
    public class DataEntrySafeDepositConnectionTypeDescriptor() : DataEntryConnectionTypeDescriptor(DataEntryConnectionType.SafeDeposit);
    /// <summary>
    /// A secure note's text reaches the HTML export through the base, which turns SecureNoteRtf
    /// into plain text.
    /// </summary>
    public class DataEntrySecureNoteConnectionTypeDescriptor() : DataEntryConnectionTypeDescriptor(DataEntryConnectionType.SecureNote);
    /// <summary>
    /// The kind is DataEntryConnectionType.Web, not WebBrowserUrl or WebBrowser, which share the
    /// same prefix.
    /// </summary>
    public class DataEntryWebConnectionTypeDescriptor() : DataEntryConnectionTypeDescriptor(DataEntryConnectionType.Web);
    public class DataEntrySoftwareConnectionTypeDescriptor() : DataEntryConnectionTypeDescriptor(DataEntryConnectionType.Software);
    public class DataEntrySocialSecurityNumberConnectionTypeDescriptor() : DataEntryConnectionTypeDescriptor(DataEntryConnectionType.SocialSecurityNumber);
    public class DataEntryMembershipConnectionTypeDescriptor() : DataEntryConnectionTypeDescriptor(DataEntryConnectionType.Membership);
    /// <summary>
    /// The class is spelled Wifi, while the kind is DataEntryConnectionType.WiFi.
    /// </summary>
    public class DataEntryWifiConnectionTypeDescriptor() : DataEntryConnectionTypeDescriptor(DataEntryConnectionType.WiFi);
    public class DataEntryCryptoColdStorageConnectionTypeDescriptor() : DataEntryConnectionTypeDescriptor(DataEntryConnectionType.CryptoColdStorage);
    public class DataEntryDomainRegistrarConnectionTypeDescriptor() : DataEntryConnectionTypeDescriptor(DataEntryConnectionType.DomainRegistrar);
    public class DataEntryFireArmConnectionTypeDescriptor() : DataEntryConnectionTypeDescriptor(DataEntryConnectionType.FireArm);
    public class DataEntryInsuranceNumberConnectionTypeDescriptor() : DataEntryConnectionTypeDescriptor(DataEntryConnectionType.InsuranceNumber);
    /// <summary>
    /// NewInstance copies any of these with MemberwiseClone, so each copy keeps its kind and
    /// receives its own Engine through LoadEngine.
    /// </summary>
    public class DataEntryVehicleConnectionTypeDescriptor() : DataEntryConnectionTypeDescriptor(DataEntryConnectionType.Vehicle);
}
