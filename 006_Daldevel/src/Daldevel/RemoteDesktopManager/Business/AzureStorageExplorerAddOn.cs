/*
 * Registers an Azure Blob Storage Explorer session add-on that supplies only its fixed identity,
 * name, description and icons. Both factory methods return null, so it provides no editor and no
 * embedded frame.
 */
using Daldevel.Drawing;
using Daldevel.Protocols.Mac;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Business.Legacy;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.Utils;
using System;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Business
{
    public class AzureStorageExplorerAddOn : BaseSessionAddOn
    {
        public override string AddOnDescription => "Azure Blob Storage Explorer";

        /// <summary>
        /// A new Guid is parsed on each read, but always from the same literal, so the ID stays
        /// stable.
        /// </summary>
        public override Guid AddOnID => new Guid("{45CF16EE-81AF-42fd-8585-BDCB69E390A8}");

        public override Image LargeImage => ImageResources.SessionAzureStorageLarge;

        public override string Name => "Azure Blob Storage Explorer";

        public override Image SmallImage => ImageResources.SessionAzureStorageSmall;

        public override ISessionEditorUserControl CreateEditor()
        {
            return null;
        }

        public override IEmbeddedSessionUserControl CreateEmbeddedFrame(string parameters, Connection session)
        {
            return null;
        }
    }
}
