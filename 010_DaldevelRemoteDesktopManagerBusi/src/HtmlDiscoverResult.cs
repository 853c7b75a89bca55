namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The login controls found on a web page: the form, the user name and password fields, the submit controls.
    /// </summary>
    public class HtmlDiscoverResult
    {
        public bool Discovered { get; set; }

        public string FormId { get; set; }

        public string PasswordControlId { get; set; }

        public string SubmitControlId { get; set; }

        public string[] SubmitControlIds { get; set; }

        public string UserNameControlId { get; set; }
    }
}
