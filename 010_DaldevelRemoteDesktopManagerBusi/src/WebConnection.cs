using System.Collections.Generic;
using System.Xml.Serialization;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The fields of a web site entry.
    /// </summary>
    public class WebConnection
    {
        public string Domain { get; set; }

        [XmlIgnore]
        public EquivalentUrlItem[] EquivalentUrlItems
        {
            get => this.EquivalentUrlItemsList.ToArray();
            set => this.EquivalentUrlItemsList = new List<EquivalentUrlItem>(value);
        }

        public List<EquivalentUrlItem> EquivalentUrlItemsList { get; set; } = new List<EquivalentUrlItem>();

        public string Password { get; set; }

        public string Url { get; set; }

        public string UserName { get; set; }

        public bool EnableWebBrowserExtension { get; set; }

        public WebBrowserExtensionMode WebBrowserExtensionMode { get; set; } = WebBrowserExtensionMode.Default;
    }
}
