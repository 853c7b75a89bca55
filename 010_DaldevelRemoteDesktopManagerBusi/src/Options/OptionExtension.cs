/*
 * Declares the options that change while the app runs: a base with one key string, and a derived
 * class with local overrides and lists, per data source, of opened tree nodes, plus event hashes
 * and quick-connect details. Every collection starts empty rather than null, so both a fresh
 * object and one read from a file lacking those elements can be enumerated at once.
 */
using System.Collections.Generic;

namespace Daldevel.RemoteDesktopManager.Business.Options
{
    public class BaseOptionExtension
    {
        public string HttpBrowserLinkerApplicationKey { get; set; }
    }

    /// <summary>
    /// The options that change while the app runs (opened tree nodes, local overrides), saved beside the options.
    /// </summary>
    public class OptionExtension : BaseOptionExtension
    {
        public string ConnectionLocalOverrides { get; set; }

        public bool CustomInstallerKeepDatasourceCredentials { get; set; }

        public List<string> OpenedFavoritesNodeListByDataSource { get; set; } = new List<string>();

        public List<string> OpenedNodeListByDataSource { get; set; } = new List<string>();

        public List<string> OpenedPamVaultNodeListByDataSource { get; set; } = new List<string>();

        public List<string> OpenedPrivateVaultNodeListByDataSource { get; set; } = new List<string>();

        public HostValue SelectHostByOptionMac { get; set; }

        public EventHash[] EventHash { get; set; } = new EventHash[0];

    


        public List<QuickConnectDetail> QuickConnectDetails { get; set; } = new List<QuickConnectDetail>();
    }
}
