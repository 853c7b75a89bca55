/*
 * Connects and disconnects a named connection in the Viscosity app through short AppleScripts,
 * reading the connection name from XML parameters. Open starts the app if it is not running and
 * then sends connect. Close sends disconnect only when the app is already running, so it does not
 * launch it. In both methods, a script error is shown to the user through its brief message, and
 * the method still reports success.
 */
using System.Text;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Managers.AddOn;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.Resources;
using Foundation;

namespace Daldevel.RemoteDesktopManager.Business
{
    public sealed class ViscosityAddOn : BaseVPNAddOnOptional
    {
        public const string ADDON_ID = "{F034DFCD-DCE6-4E56-9C5D-C243689360AC}";

        private const string APPLICATION_EXECUTABLE = "Viscosity.exe";
        private const string APPLICATION_NAME = "Viscosity";
        private const string DEFAULT_PATH = "Viscosity";

        public override string AddOnDescription
        {
            get { return "Viscosity AddOn"; }
        }

        public override Guid AddOnID
        {
            get { return new Guid(ADDON_ID); }
        }

        /// <summary>
        /// Version of the assembly that defines this class.
        /// </summary>
        public override string AddOnVersion
        {
            get { return this.GetType().Assembly.GetName().Version.ToString(); }
        }

        public override string Name
        {
            get { return "Viscosity"; }
        }

        public override bool SupportCredentials
        {
            // Credentials are neither read nor stored through this class.
            get { return false; }
        }

        public override string SvgName
        {
            get { return "Viscosity"; }
        }


        public override bool Close(VPNAddOnCloseParameters closeParameters)
        {
            InstallationPathService.GetFullPathForApplication(APPLICATION_NAME);

            ViscosityConfiguration configuration = ViscosityConfiguration.FromXml(closeParameters.Parameters);

            StringBuilder scriptBuilder = new StringBuilder();
            scriptBuilder.AppendLine($"if application \"{APPLICATION_NAME}\" is running then");
            // A null ConnectionName is interpolated as an empty string, so the command becomes
            // disconnect "".
            scriptBuilder.AppendLine($"\ttell application \"{APPLICATION_NAME}\" to disconnect \"{configuration.ConnectionName?.Escape()}\"");
            scriptBuilder.AppendLine("end if");

            new NSAppleScript(scriptBuilder.ToString()).ExecuteAndReturnError(out NSDictionary dictionary);

            // The error dictionary is non-null only when the script failed. Its brief message is
            // shown, and Close still returns true.
            if (dictionary != null)
            {
                String briefMessage = dictionary.ValueForKey(FoundationConstants.NSAppleScriptErrorBriefMessage).ToString();
                UIService.ShowErrorMessage(briefMessage, false, false);
            }

            return true;
        }

        public override VPNOpenResult Open(ConnectionEngine engine, string parameters, string oneTimePassword, Connection connection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            base.Open(engine, parameters, oneTimePassword, connection);

            InstallationPathService.GetFullPathForApplication(APPLICATION_NAME);

            ViscosityConfiguration configuration = ViscosityConfiguration.FromXml(parameters);

            StringBuilder scriptBuilder = new StringBuilder();
            // The first block launches the app when needed. The second block checks again, so
            // connect is sent only to a running app.
            scriptBuilder.AppendLine($"if application \"{APPLICATION_NAME}\" is not running then");
            scriptBuilder.AppendLine($"\ttell application \"{APPLICATION_NAME}\" to activate");
            scriptBuilder.AppendLine("end if");
            scriptBuilder.AppendLine($"if application \"{APPLICATION_NAME}\" is running then");
            scriptBuilder.AppendLine($"\ttell application \"{APPLICATION_NAME}\" to connect \"{configuration.ConnectionName?.Escape()}\"");
            scriptBuilder.AppendLine("end if");

            new NSAppleScript(scriptBuilder.ToString()).ExecuteAndReturnError(out NSDictionary dictionary);

            if (dictionary != null)
            {
                String briefMessage = dictionary.ValueForKey(FoundationConstants.NSAppleScriptErrorBriefMessage).ToString();
                UIService.ShowErrorMessage(briefMessage, false, false);
            }

            // Success is reported with ConnectionName even when an error message was shown above.
            return new VPNOpenResult(true, configuration.ConnectionName);
        }
    }
}
