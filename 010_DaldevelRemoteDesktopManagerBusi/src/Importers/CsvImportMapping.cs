namespace Daldevel.RemoteDesktopManager.Business.Importers
{
    /// <summary>
    /// The names of the CSV columns that fill an entry's fields; a field without a column stays empty.
    /// </summary>
    public class CsvImportMapping
    {
        public CsvImportMapping(string groupFieldName, string nameFieldName, string urlFieldName, string userNameFieldName, string passwordFieldName, string descriptionFieldName, string customFieldsFieldName, string otpFieldName)
        {
            this.GroupFieldName = groupFieldName;
            this.NameFieldName = nameFieldName;
            this.UrlFieldName = urlFieldName;
            this.UserNameFieldName = userNameFieldName;
            this.PasswordFieldName = passwordFieldName;
            this.DescriptionFieldName = descriptionFieldName;
            this.CustomFieldsFieldName = customFieldsFieldName;
            this.OtpFieldName = otpFieldName;
        }

        public CsvImportMapping(string groupFieldName, string nameFieldName, string urlFieldName, string userNameFieldName, string domainFieldName, string passwordFieldName, string descriptionFieldName)
            : this(groupFieldName, nameFieldName, urlFieldName, userNameFieldName, passwordFieldName, descriptionFieldName, null, null)
        {
            this.DomainFieldName = domainFieldName;
        }

        public CsvImportMapping(string nameFieldName, string urlFieldName, string userNameFieldName, string passwordFieldName, string descriptionFieldName)
            : this(null, nameFieldName, urlFieldName, userNameFieldName, passwordFieldName, descriptionFieldName, null, null)
        {
        }

        public string CustomFieldsFieldName { get; }

        public string DescriptionFieldName { get; }

        public string DomainFieldName { get; }

        public string GroupFieldName { get; }

        public string NameFieldName { get; }

        public string OtpFieldName { get; }

        public string PasswordFieldName { get; }

        public string UrlFieldName { get; }

        public string UserNameFieldName { get; }
    }
}
