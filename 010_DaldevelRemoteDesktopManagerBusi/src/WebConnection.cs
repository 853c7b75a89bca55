/*
 * Holds a web entry's settings as plain properties that XmlSerializer reads and writes through its
 * public read-write members, as the XmlIgnore attribute shows. No property checks another.
 * Equivalent URLs live in a list, and an ignored array property copies items into and out of that
 * list. The three WebBrowser properties only read back Domain, Password and UserName.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The fields of a web site entry.
    /// </summary>
    public class WebConnection : IWebConnection
    {
        public string Domain { get; set; }

        /// <summary>
        /// Kept out of the XML so the items are written once, under the list property. The array is
        /// only a copy-in, copy-out view of that list.
        /// </summary>
        [XmlIgnore]
        public EquivalentUrlItem[] EquivalentUrlItems
        {
            // Builds a new array on each read, so replacing an element of the returned array does
            // not change the list.
            get => this.EquivalentUrlItemsList.ToArray();
            // Copies the array into a new list. A null array throws ArgumentNullException from the
            // List constructor.
            set => this.EquivalentUrlItemsList = new List<EquivalentUrlItem>(value);
        }

        /// <summary>
        /// Starts empty so the array view works on a new object. If this is set to null, the array
        /// getter throws.
        /// </summary>
        public List<EquivalentUrlItem> EquivalentUrlItemsList { get; set; } = new List<EquivalentUrlItem>();

        public string Password { get; set; }

        public string Url { get; set; }

        public string UserName { get; set; }

        public bool EnableWebBrowserExtension { get; set; }

        public WebBrowserExtensionMode WebBrowserExtensionMode { get; set; } = WebBrowserExtensionMode.Default;

        public bool AutoSubmit { get; set; }

        public WebCustomAutoFillHtmlItem[] CustomAutoFillHtmlItems { get; set; } = new WebCustomAutoFillHtmlItem[0];

        public string CustomJavaScript { get; set; }

        public string CustomJavaScriptLinkID { get; set; }

        public WebBrowserCustomScriptType CustomJavaScriptType { get; set; }

        public string DomainControlId { get; set; }

        public string FormId { get; set; }

        public bool OnlySendPasswordInPasswordField { get; set; }

        public string OTPControlId { get; set; }

        public string OTPPrivateVaultSearchString { get; set; }

        public string PasswordControlId { get; set; }

        public bool PrivateSession { get; set; }

        public WebPrivateSessionMode PrivateSessionMode { get; set; }

        public string SubmitControlId { get; set; }

        public bool SubmitWithoutUserName { get; set; }

        public string UserNameControlId { get; set; }

        /// <summary>
        /// These are get-only, so XmlSerializer skips them. They always mirror Domain, Password and
        /// UserName.
        /// </summary>
        public string WebBrowserDomain => this.Domain;

        public string WebBrowserPassword => this.Password;

        public string WebBrowserUserName => this.UserName;

        public ChromeProxyType ChromeProxyType { get; set; }

        public CredentialSourceMode ProxyCredentialSource { get; set; }

        public string ProxyPassword { get; set; }

        public int ProxyPort { get; set; }

        public string ProxyUrl { get; set; }

        public string ProxyUsername { get; set; }

        public bool UrlEncodeBasicAuthentication { get; set; }

        public bool UseBasicAuthentication { get; set; }

        public string UserDataPath { get; set; }

        public bool UseUserDataPath { get; set; }

        public BrowserExtensionLinkerCompareType BrowserExtensionLinkerCompareType { get; set; }
        public bool ClearCache { get; set; }
        public string OTPAccount { get; set; }
        public string OTPApplication { get; set; }
        public OTPCodeSize OTPCodeSize { get; set; }
        public string OTPCredentialId { get; set; }
        public OTPHashAlgorithm OTPHashAlgorithm { get; set; }
        public string OTPKey { get; set; }
        public int OTPTimeStep { get; set; }
        public bool UseRegularExpression { get; set; }
    }
}
