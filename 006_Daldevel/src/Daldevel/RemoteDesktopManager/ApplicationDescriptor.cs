/*
 * Base description of a client application: subclasses supply the name, tag, icons and base option
 * file name, and this class derives file names, update keys, feed addresses and default links from
 * them. Most links and flags are virtual defaults for subclasses to override, and a null link
 * means none is offered. Derived values are computed on each read, so they follow the current
 * options, environment variable and assembly version.
 */
using Daldevel.Drawing;
using Daldevel.Licensing.Enums;
using Daldevel.RemoteDesktopManager.Business;
using System;

namespace Daldevel.RemoteDesktopManager
{
    public abstract class ApplicationDescriptor : IApplicationDescriptor
    {
        private const string DEFAULT_EXTENSION = ".rdm";
        /// <summary>
        /// Serves both as the default file filter and as the default tracking code.
        /// </summary>
        private const string RDM_FILTER = "rdm";

        public abstract string ApplicationName { get; }

        public string ApplicationNameNoSpace
        {
            // Removes only plain spaces, e.g. "My App" becomes "MyApp"; tabs and other whitespace
            // stay.
            get { return ApplicationName.Replace(" ", ""); }
        }

        public abstract Product Product { get; }

        public virtual string DefaultExtension
        {
            get { return DEFAULT_EXTENSION; }
        }

        public string DefaultLayoutFileName
        {
            // Dots in the assembly version are dropped so each version gets its own layout file,
            // e.g. base "App" with version a.b.c gives "AppLayoutabc.lyt"; OptionLayoutFileName,
            // by contrast, carries no version.
            get { return this.OptionBaseFileName + "Layout" + RemoteDesktopManager.Managers.SystemManager.AssemblyVersion.Replace(".", "") + ".lyt"; }
        }

        public virtual int HttpBrowserLinkerPort
        {
            get
            {
                // A port option of zero or below counts as unset and falls back to the fixed
                // default port.
                if (RemoteDesktopManager.Managers.OptionManager.Options.HttpBrowserLinkerRDMPort <= 0)
                    return 19443;
                else
                    return RemoteDesktopManager.Managers.OptionManager.Options.HttpBrowserLinkerRDMPort;
            }
        }

        public abstract string ApplicationTag { get; }

        public abstract ApplicationType ApplicationType { get; }

        public virtual bool JumpSupported
        {
            get { return true; }
        }

        public abstract string ChangeHistoryUpdateBetaUrl { get; }

        public abstract string ChangeHistoryUpdateUrl { get; }

        public abstract ApplicationSource ClientApplication { get; }

        public virtual string LicenseProductName
        {
            get { return "Rem: Remote Desktop Manager"; }
        }

        public virtual string LicenseProductVersion
        {
            get { return "5.0"; }
        }

        public abstract string ExecutableName { get; }

        public virtual string ManifestEnterpriseImage
        {
            get { return string.Empty; }
        }

        public string OptionExtensionFileName
        {
            // The option files share OptionBaseFileName and differ only in extension (.ext, .cfg,
            // .enc, .stv, .qtb, .lyt), so changing the base name moves all of them together.
            get { return this.OptionBaseFileName + ".ext"; }
        }

        public string OptionFileName
        {
            get { return this.OptionBaseFileName + ".cfg"; }
        }

        public string OptionEncryptionFileName
        {
            get { return this.OptionBaseFileName + ".enc"; }
        }

        public string OptionSensitiveFileName
        {
            get { return this.OptionBaseFileName + ".stv"; }
        }

        public string OptionQuickToolbarFileName
        {
            get { return this.OptionBaseFileName + ".qtb"; }
        }

        public virtual string RegistryApplicationPath
        {
            get { return null; }
        }

        public virtual string RegistryPolicyPath
        {
            get { return null; }
        }

        public string Tag
        {
            get { return this.ApplicationTag; }
        }

        public virtual string TrackingCode
        {
            get { return RDM_FILTER; }
        }

        public virtual string TrackingCodeFree => "rdm-free";

        public string UpdateProgramExe
        {
            // Key prefixes end in "=", e.g. tag "ABC" gives "ABC.Exe=", "ABC.Url=" and
            // "ABC.Version=".
            get { return this.ApplicationTag + ".Exe" + "="; }
        }

        public string UpdateProgramUrl
        {
            get { return this.ApplicationTag + ".Url" + "="; }
        }

        public string UpdateProgramVersion
        {
            get { return this.ApplicationTag + ".Version" + "="; }
        }

        public virtual string WebSiteForumRequestFeature
        {
            get
            {
                return "https://forum.vendor.example/forums/46/remote-desktop-manager-macos--feature-request";
            }
        }

        public virtual string WebSiteAcademy
        {
            get { return "http://academy.vendor.example/"; }
        }

        public virtual string WebSiteBuy
        {
            get { return UrlConsts.DALDEVEL_STORE; }
        }

        public virtual string WebSiteRenew
        {
            get { return UrlConsts.DALDEVEL_PORTAL_LICENSES; }
        }

        public virtual string WebSiteChangeHistory
        {
            get { return null; }
        }

        public virtual string WebSiteDownload
        {
            get { return "https://vendor.example/remote-desktop-manager/home/download"; }
        }

        public virtual string WebSiteDownloadFree => "https://api.vendor.example/Redirection/924af28f-0e2d-41b1-b1f5-66772c40cc0c";

        public virtual string WebSiteFeatures
        {
            get { return null; }
        }

        public virtual string WebSiteFollowUs
        {
            get { return null; }
        }

        public virtual string WebSiteFollowUsBlog
        {
            get { return "https://blog.vendor.example"; }
        }

        public virtual string WebSiteForum
        {
            get { return "https://forum.vendor.example"; }
        }

        public virtual string WebSiteKnowledgeBase
        {
            get { return "https://api.vendor.example/redirection/23b575d0-d12d-4e7e-806a-0a6a3f252696";}
        }

        public virtual string WebSiteHelp
        {
            get { return null; }
        }

        public virtual string WebSiteHome
        {
            get { return "https://api.vendor.example/Redirection/8a4b792e-ddf8-4678-9c79-a000b7bfeae4"; }
        }

        public virtual string WebSiteTranslationContribute
        {
            get { return "https://vendor.example/Home/Contribute"; }
        }

        public virtual string WebSiteTranslationManager
        {
            get { return "https://translate.vendor.example/Sneunama.application"; }
        }

        public virtual string WebSiteTrial
        {
            get { return "https://api.vendor.example/Redirection/13705789-4e3f-43f3-9d0d-5c2faa574189"; }
        }

        public virtual string WebSiteWelcome
        {
            get { return "https://vendor.example"; }
        }

        public virtual string WebSiteWhatsNew
        {
            get { return "https://vendor.example/api/whats-new.xml";}
        }

        /// <summary>
        /// The default rejects every connection type; subclasses opt in.
        /// </summary>
        public virtual bool IsValidConnectionType(ConnectionType connectionType)
        {
            return false;
        }

        public virtual void SetFileAssociation()
        {
        }

        public abstract Image ApplicationIcon { get; }

        public abstract Image ApplicationLarge { get; }

        /// <summary>
        /// The tray icon defaults to the regular icon unless overridden.
        /// </summary>
        public virtual Image ApplicationTrayIcon => this.ApplicationIcon;

        /// <summary>
        /// Fixed for every subclass, since it is not virtual.
        /// </summary>
        public ApplicationPlatform ClientPlatform => ApplicationPlatform.MacintoshDesktop;

        public virtual Image DashboardApplicationLarge
        {
            get { return this.ApplicationLarge; }
        }

        public virtual string[] DefaultFilter
        {
            // A new array is returned on each read, so callers can alter it without affecting
            // later reads.
            get { return new string[] { RDM_FILTER }; }
        }

        public virtual string[] ImportFilter
        {
            get { return new string[] { }; }
        }

        public string OptionLayoutFileName
        {
            get { return this.OptionBaseFileName + ".lyt"; }
        }

        public abstract Image ApplicationSmall { get; }

        public string SvgName { get; }
        public virtual string TrackingWebSite => "vendor.example";

        public string UpdateFeedBetaUrl
        {
            // When the environment variable RDM_UPDATE_FEED_URL is set, it replaces the built-in
            // address template and needs a {0} placeholder to receive the file name; other
            // unescaped braces make string.Format throw. The beta feed fills the placeholder with
            // the base name plus "Beta", e.g. base "App" gives "AppBeta".
            get { return string.Format(Environment.GetEnvironmentVariable("RDM_UPDATE_FEED_URL") ?? "https://cdn.vendor.example/download/Mac/{0}.xml", this.OptionBaseFileName + "Beta"); }
        }

        public string UpdateFeedUrl
        {
            // Uses the same template as the beta feed, filled with the bare base file name.
            get { return string.Format(Environment.GetEnvironmentVariable("RDM_UPDATE_FEED_URL") ?? "https://cdn.vendor.example/download/Mac/{0}.xml", this.OptionBaseFileName); }
        }

        public abstract string LocalApplicationSubDirectory { get; }

        /// <summary>
        /// Drives every derived option, layout and feed file name above.
        /// </summary>
        public abstract string OptionBaseFileName { get; }
    }
}
