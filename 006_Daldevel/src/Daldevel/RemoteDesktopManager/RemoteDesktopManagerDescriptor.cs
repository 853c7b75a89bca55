/*
 * Concrete descriptor that fills the base class's abstract members with fixed names, tag, paths
 * and image resources. It also overrides several links, the import filter and the connection
 * check. Its option base name doubles as the executable name, so the base class derives option,
 * layout and feed file names from the same constant. The change-history addresses read the current
 * theme on each access.
 */
using Daldevel.Drawing;
using Daldevel.Licensing.Enums;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager
{
    public class RemoteDesktopManagerDescriptor : ApplicationDescriptor
    {
        private const string APPLICATION_NAME = "Remote Desktop Manager";
        private const string BASE_OPTION_FILE_NAME = "RemoteDesktopManager";
        /// <summary>
        /// The subdirectory and registry paths are backslash-separated and returned as written,
        /// with no platform conversion.
        /// </summary>
        private const string LOCAL_APPLICATION_SUB_DIRECTORY = @"Daldevel\RemoteDesktopManager";
        /// <summary>
        /// Resource name returned by ManifestEnterpriseImage.
        /// </summary>
        private const string MANIFEST_ENTERPRISE = "Daldevel.RemoteDesktopManager.RDMEnterprise.png";
        private const string REGISTRY_INSTALL_PATH = @"SOFTWARE\RemoteDesktopManager";
        private const string REGISTRY_POLICY_PATH = @"SOFTWARE\Policies\Daldevel\RemoteDesktopManager";

        public override string ApplicationName
        {
            get { return APPLICATION_NAME; }
        }

        public override Product Product
        {
            get { return Product.RemoteDesktopManager; }
        }

        public override string ApplicationTag
        {
            get { return "RDM"; }
        }

        public override ApplicationType ApplicationType
        {
            get { return ApplicationType.Client; }
        }

        public override string ChangeHistoryUpdateBetaUrl
        {
            // The theme is read on every access: Dark gives "?theme=dark" and any other theme
            // "?theme=light", while "Mac" fills the first placeholder of both change-history
            // addresses.
            get { return string.Format("https://vendor.example/data/Rdm{0}ChangeHistoryBetaUpdate.htm{1}", "Mac", ThemeManager.Theme == WindowsUITheme.Dark ? "?theme=dark" : "?theme=light"); }
        }

        public override string ChangeHistoryUpdateUrl
        {
            get { return string.Format("https://vendor.example/data/Rdm{0}ChangeHistoryUpdate.htm{1}", "Mac", ThemeManager.Theme == WindowsUITheme.Dark ? "?theme=dark" : "?theme=light"); }
        }

        public override ApplicationSource ClientApplication
        {
            get { return ApplicationSource.RDM; }
        }

        public override string LocalApplicationSubDirectory
        {
            get { return LOCAL_APPLICATION_SUB_DIRECTORY; }
        }

        public override string OptionBaseFileName
        {
            get { return BASE_OPTION_FILE_NAME; }
        }

        public override string RegistryApplicationPath
        {
            get { return REGISTRY_INSTALL_PATH; }
        }

        public override string RegistryPolicyPath
        {
            get { return REGISTRY_POLICY_PATH; }
        }

        public override string WebSiteFollowUs
        {
            get { return "https://vendor.example/Home/FollowUs"; }
        }

        /// <summary>
        /// Accepts every connection type, overriding the base default that rejects all.
        /// </summary>
        public override bool IsValidConnectionType(ConnectionType connectionType)
        {
            return true;
        }

        public override Image ApplicationIcon
        {
            // The icon and the small image come from the same resource.
            get { return ImageResources.ApplicationSmall; }
        }

        public override Image ApplicationLarge
        {
            get { return ImageResources.ApplicationLarge; }
        }

        public override Image ApplicationSmall
        {
            get { return ImageResources.ApplicationSmall; }
        }

        public override Image ApplicationTrayIcon
        {
            // The tray icon uses its own template resource instead of falling back to
            // ApplicationIcon as the base class would.
            get { return RemoteDesktopManager.Properties.Resources.ApplicationTrayTemplate; }
        }

        public override string ExecutableName
        {
            // Returns the same constant as OptionBaseFileName.
            get { return BASE_OPTION_FILE_NAME; }
        }

        public override string WebSiteForum
        {
            get { return "https://forum.vendor.example/product/rdm-mac"; }
        }

        public override string[] ImportFilter
        {
            // Three extensions are accepted for import, where the base list is empty; a new array
            // is built on each read.
            get { return new string[] { "pvm", "rdm", "xml" }; }
        }

        public override string ManifestEnterpriseImage
        {
            get { return MANIFEST_ENTERPRISE; }
        }

        public override string WebSiteChangeHistory
        {
            get { return "https://vendor.example/remote-desktop-manager/release-notes/mac"; }
        }

        public override string WebSiteFeatures
        {
            get { return "https://vendor.example/remote-desktop-manager/features"; }
        }

        public override string WebSiteHelp
        {
            get { return "https://redirection.vendor.example/d0c244aa-ad59-49ab-a0dd-7f9c623db735"; }
        }
    }
}
