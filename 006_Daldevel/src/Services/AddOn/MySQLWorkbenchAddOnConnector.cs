/*
 * Launches MySQL Workbench from its app bundle with a hand-built argument string, after checking
 * that the bundle and its executable exist. The Command setting picks a query, admin or
 * model-editing switch. Optional -nologo and -quit-when-done flags are then appended. A failed
 * launch returns null.
 */
using System;
using System.IO;
using System.Text;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;

namespace Services.AddOn
{
	public class MySQLWorkbenchAddOnConnector : BaseSessionAddOnOptionalConnector
	{
        private const string APPLICATION_EXECUTABLE = "Contents/MacOS/MySQLWorkbench";

		public override ExternalConnectionAddOnResult ConnectExternal(string parameters, Connection session)
		{
			var executablePath = InstallationPathService.GetFullPathForApplication("MySQLWorkbench");

			if (string.IsNullOrEmpty(executablePath) || executablePath.Trim().Length == 0 || executablePath.Contains(".Trash"))
			{
                UIService.ShowWarningMessage(AddOnResources.UnableToFindMySQLWorkbenchExecutable, logException: false);
				return null;
			}

			var path = Path.Combine(executablePath, APPLICATION_EXECUTABLE);

			if (!File.Exists(path))
			{
                UIService.ShowWarningMessage(AddOnResources.UnableToFindMySQLWorkbenchExecutable, logException: false);
				return null;
			}

            var mySqlWorkbenchConfiguration = MySQLWorkbenchConfiguration.FromXml(parameters);

			// Each piece begins with a space, so the finished string has a leading space. For
			// example, Query mode on a non-legacy version with connection "Local" and NoLogo set
			// gives ` --query "Local" -nologo`.
			var command = new StringBuilder();

			// A Command that matches none of the three cases adds no command switch, leaving only
			// the optional flags.
			switch (mySqlWorkbenchConfiguration.Command)
            {
                case MySQLWorkbenchConfiguration.CommandType.Query:
                    // Legacy versions take the query switch with one dash and newer ones with two.
                    // Admin and model always use one dash.
                    if (mySqlWorkbenchConfiguration.IsUsingLegacyWorkbench)
                    {
                        // Names are wrapped in double quotes exactly as given, with no escaping of
                        // quotes inside them.
                        command.Append(" -query \"" + mySqlWorkbenchConfiguration.ConnectionName + "\"");
                    }
                    else
                    {
                        command.Append(" --query \"" + mySqlWorkbenchConfiguration.ConnectionName + "\"");
                    }
                    break;
                case MySQLWorkbenchConfiguration.CommandType.Admin:
                    command.Append(" -admin \"" + mySqlWorkbenchConfiguration.InstanceName + "\"");
                    break;
                case MySQLWorkbenchConfiguration.CommandType.EditModel:
                    command.Append(" -model \"" + mySqlWorkbenchConfiguration.ModelFileName + "\"");
                    break;
            }

            if (mySqlWorkbenchConfiguration.NoLogo)
            {
                command.Append(" -nologo");
            }

            if (mySqlWorkbenchConfiguration.QuitWhenDone)
            {
                command.Append(" -quit-when-done");
            }

			try
			{
				return BaseSessionAddOnOptionalConnector.Start(path, command.ToString());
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
