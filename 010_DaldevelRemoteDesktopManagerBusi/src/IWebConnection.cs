/*
 * Declares the read-only values that a browser session takes from a web entry: the credentials,
 * the IDs of the page controls to fill, how to submit, custom script, and whether the session is
 * private.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What the web browser needs of a web entry: its credentials and the page's login controls to fill.
    /// </summary>
    public interface IWebConnection
    {
        bool AutoSubmit { get; }

        WebCustomAutoFillHtmlItem[] CustomAutoFillHtmlItems { get; }

        string CustomJavaScript { get; }

        string CustomJavaScriptLinkID { get; }

        WebBrowserCustomScriptType CustomJavaScriptType { get; }

        string DomainControlId { get; }

        /// <summary>
        /// FormId, UserNameControlId, PasswordControlId and SubmitControlId carry the same names as
        /// the IDs that HtmlDiscoverResult reports for a page.
        /// </summary>
        string FormId { get; }

        bool OnlySendPasswordInPasswordField { get; }

        string OTPControlId { get; }

        string OTPPrivateVaultSearchString { get; }

        string PasswordControlId { get; }

        bool PrivateSession { get; }

        WebPrivateSessionMode PrivateSessionMode { get; }

        string SubmitControlId { get; }

        bool SubmitWithoutUserName { get; }

        string UserNameControlId { get; }

        string WebBrowserDomain { get; }

        string WebBrowserPassword { get; }

        string WebBrowserUserName { get; }
    }
}
