namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A field of a login page that the auto-fill sets besides the user name and password, with the value to put in it.
    /// </summary>
    public class WebCustomAutoFillHtmlItem
    {
        public string FormID { get; set; }

        public string HtmlControlID { get; set; }

        public string InputType { get; set; } = "text";

        public string Name { get; set; }

        public bool Prompt { get; set; }

        public string SecureValue { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// The value to put in the field: the secure value when one is kept, the plain value otherwise.
        /// </summary>
        public string GetResolvedValue()
        {
            return string.IsNullOrEmpty(this.SecureValue) ? this.Value : this.SecureValue;
        }
    }
}
