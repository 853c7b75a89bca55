/*
 * Launches the application whose bundle and executable are named "pgAdmin 4" by the constants
 * here, after checking that both exist. The configured mode, read from the XML parameters, picks
 * one "/"-prefixed switch. It can show the main window for a server description, open a SQL editor
 * on a connection string with an optional script, or open the connection properties. Any other
 * mode sends no arguments. A failed launch returns null.
 */
using System;
using System.IO;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;

namespace Services.AddOn
{
	public class PgAdmin3AddOnConnector : BaseSessionAddOnOptionalConnector
	{
        private const string APPLICATION_EXECUTABLE = "Contents/MacOS/pgAdmin 4";
        private const string APPLICATION_NAME = "pgAdmin 4";

		public override ExternalConnectionAddOnResult ConnectExternal(string parameters, Connection session)
		{
			var executablePath = InstallationPathService.GetFullPathForApplication(APPLICATION_NAME);
			
			if (string.IsNullOrEmpty(executablePath) || executablePath.Trim().Length == 0 || executablePath.Contains(".Trash"))
			{
                UIService.ShowWarningMessage(AddOnResources.UnableToFindPgAdmin3Executable, logException: false);
				return null;
			}

			var path = Path.Combine(executablePath, APPLICATION_EXECUTABLE);

			if (!File.Exists(path))
			{
				UIService.ShowWarningMessage(AddOnResources.UnableToFindPgAdmin3Executable, logException: false);
				return null;
			}

            var cfg = PgAdmin3Configuration.FromXml(parameters);

            var argsBuilder = new ProcessArgumentBuilder("/");

			switch (cfg.Mode)
            {
				case PgAdmin3Configuration.PgAdmin3Mode.ShowMainWindow:
					// Each value starts with '=' and is wrapped in double quotes. The switch name
					// and its value therefore read as name="value", provided the builder joins
					// them with nothing in between.
					argsBuilder.AddSwitch("s", $@"=""{cfg.Description}""");
					break;
				case PgAdmin3Configuration.PgAdmin3Mode.OpenSqlEditor:
					// The connection string is in key=value form and always ends in
					// sslmode=disable. For example, HostName "db", Port 5432, DatabaseName "app"
					// and UserName "admin" give host=db port=5432 dbname=app user=admin
					// sslmode=disable. No password is included.
					argsBuilder.AddSwitch("qc", $@"=""host={cfg.HostName} port={Convert.ToString(cfg.Port)} dbname={cfg.DatabaseName} user={cfg.UserName} sslmode=disable""");
					// The script switch is added only in SQL editor mode and only when a script is
					// set.
					if (!string.IsNullOrEmpty(cfg.SqlScript))
					{
						argsBuilder.AddSwitch("f", $@"=""{cfg.SqlScript}""");
					}
					break;
				case PgAdmin3Configuration.PgAdmin3Mode.OpenConnectionProperties:
					// This uses the same connection string as the SQL editor mode, but under the
					// Sc switch and with no script option.
					argsBuilder.AddSwitch("Sc", $@"=""host={cfg.HostName} port={Convert.ToString(cfg.Port)} dbname={cfg.DatabaseName} user={cfg.UserName} sslmode=disable""");
					break;
				default:
					break;
			}

            try
            {
				return Start(path, argsBuilder.ToString());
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
