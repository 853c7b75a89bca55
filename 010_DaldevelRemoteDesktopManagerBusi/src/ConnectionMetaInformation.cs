namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The information fields of an entry: its five custom fields and the custom fields past them.
    /// </summary>
    public class ConnectionMetaInformation
    {
        public CustomFieldEntity[] CustomFieldEntities { get; set; } = new CustomFieldEntity[0];

        public string CustomField1Title { get; set; }

        public string CustomField1Value { get; set; }

        public string CustomField2Title { get; set; }

        public string CustomField2Value { get; set; }

        public string CustomField3Title { get; set; }

        public string CustomField3Value { get; set; }

        public string CustomField4Title { get; set; }

        public string CustomField4Value { get; set; }

        public string CustomField5Title { get; set; }

        public string CustomField5Value { get; set; }

        public void SetCustomField1ValueOrSensitive(string value) => this.CustomField1Value = value;

        public void SetCustomField2ValueOrSensitive(string value) => this.CustomField2Value = value;

        public void SetCustomField3ValueOrSensitive(string value) => this.CustomField3Value = value;

        public void SetCustomField4ValueOrSensitive(string value) => this.CustomField4Value = value;

        public void SetCustomField5ValueOrSensitive(string value) => this.CustomField5Value = value;

        public bool CustomField1Hidden { get; set; }
        public string ConnectionSubType { get; set; }

        public string ContactPassword { get; set; }

        public ContactConnectionType ContactType { get; set; }

        /// <summary>
        /// The entry's keywords, separated by spaces (a keyword with spaces between double quotes).
        /// </summary>
        public string Keywords { get; set; }

    

        /// <summary>
        /// The host's network card address, the one Wake-on-LAN wakes.
        /// </summary>
        public string MAC { get; set; }

    

        public string ServerRemoteManagementUrl { get; set; }

        public string OTPRecoveryCodes { get; set; }

        public DefaultBoolean AllowMultipleConnections { get; set; }

        public PasswordHistory[] PasswordHistory { get; set; } = new PasswordHistory[0];

        /// <summary>
        /// The password history is kept encrypted (the entry's sensitive data).
        /// </summary>
        public string SafePasswordHistory { get; set; }

        public ConnectionMetaInformation Clone() => (ConnectionMetaInformation)SerializationManager.LoadObjectFromBytes(SerializationManager.SaveObjectToBytes(this), typeof(ConnectionMetaInformation));

        public List<PasswordHistory> ClonePasswordHistoryList() => Clone().PasswordHistory.ToList();

        public DateTime? Expiration { get; set; }

        public bool CustomField2Hidden { get; set; }

        public bool CustomField3Hidden { get; set; }

        public bool CustomField4Hidden { get; set; }

        public bool CustomField5Hidden { get; set; }

        public string GetCustomField1ValueOrSensitive() => this.CustomField1Value;

        public string GetCustomField2ValueOrSensitive() => this.CustomField2Value;

        public string GetCustomField3ValueOrSensitive() => this.CustomField3Value;

        public string GetCustomField4ValueOrSensitive() => this.CustomField4Value;

        public string GetCustomField5ValueOrSensitive() => this.CustomField5Value;

        /// <summary>
        /// The entry's contact: a contact entry (its ID), or a name written in its place.
        /// </summary>
        public string ContactLinkID { get; set; }

        public string ContactLinkCustom { get; set; }

        /// <summary>
        /// The entry's team: a contact entry (its ID), or a name written in its place.
        /// </summary>
        public string TeamLinkID { get; set; }

        public string TeamLinkCustom { get; set; }

        /// <summary>
        /// The label of a data entry's resource (its host) and owner, in place of the default ones.
        /// </summary>
        public string ResourceText { get; set; }

        public string OwnerText { get; set; }
    }
}
