/*
 * Launches Navicat Premium with no arguments, after checking that its app bundle is found outside
 * the Trash and that the executable exists inside it. The parameters and session are not read, so
 * no connection is opened automatically. Missing files show a warning, and a failed launch returns
 * null.
 */
using System;
using System.IO;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;

namespace Services.AddOn
{
    public class NavicatPremiumAddOnConnector : BaseSessionAddOnOptionalConnector
    {
        private const string APPLICATION_EXECUTABLE = "Contents/MacOS/Navicat Premium";
        private const string APPLICATION_NAME = "Navicat Premium";

        public override ExternalConnectionAddOnResult ConnectExternal(string parameters, Connection session)
        {
            var executablePath = InstallationPathService.GetFullPathForApplication(APPLICATION_NAME);

            if (string.IsNullOrEmpty(executablePath) || executablePath.Trim().Length == 0 || executablePath.Contains(".Trash"))
            {
                UIService.ShowWarningMessage(AddOnResources.MsgUnableToFindNavicatPremiumExecutable, logException: false);
                return null;
            }

            var path = Path.Combine(executablePath, APPLICATION_EXECUTABLE);
            if (!File.Exists(path))
            {
                UIService.ShowWarningMessage(AddOnResources.MsgUnableToFindNavicatPremiumExecutable, logException: false);
                return null;
            }

            try
            {
                // An empty argument string only opens the application.
                return Start(path, string.Empty);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override ISessionEditorUserControl CreateEditor()
        {
            return null;
        }
    }
}
