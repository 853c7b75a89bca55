/*
 * Describes the VMware Remote Console add-on: a constant ID and name, a description, icons, and a
 * version read from the assembly containing this class. The launch, embedding and editor overrides
 * all return null, so this class produces no external process, embedded frame or editor.
 */
using Daldevel.Drawing;
using System;
using System.Diagnostics;
using System.Reflection;
using Daldevel.RemoteDesktopManager.Business.Legacy;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    public class VMwareVmrcAddOn : BaseSessionAddOn
    {
        public const string ADDON_ID = "0a58565b-e319-44ad-96ae-eeaf851ded46";
        public const string ADDON_NAME = "VMWare Remote Console";

        public override string AddOnDescription => "VMware Remote Console Connection AddOn";

        public override Guid AddOnID => new Guid(ADDON_ID);

        /// <summary>
        /// Evaluated on each read; GetExecutingAssembly returns the assembly holding this code, so
        /// the version follows its build.
        /// </summary>
        public override string AddOnVersion => Assembly.GetExecutingAssembly().GetName().Version.ToString();

        public override Image LargeImage => ImageResources.SessionVMwareVmrcConsoleLarge;

        public override string Name => "VMware Remote Console";

        public override Image SmallImage => ImageResources.SessionVMwareVmrcConsoleSmall;

        public override Process ConnectExternal(string parameters)
        {
            return null;
        }

        public override IEmbeddedSessionUserControl CreateEmbeddedFrame(string parameters)
        {
            return null;
        }

        public override ISessionEditorUserControl CreateEditor()
        {
            return null;
        }
    }
}
