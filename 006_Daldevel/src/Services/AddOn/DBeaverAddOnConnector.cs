/*
 * Launches DBeaver from its app bundle with command-line switches taken from the add-on's XML
 * parameters. It first finds the bundle and checks that the executable inside it exists. It then
 * builds the switches: a quoted -con connection spec when ConnectToDatabase is set, plus flags for
 * the splash screen, cache cleaning, tab closing and bringing the window to front.
 * SetConnectionStringText joins the non-empty connection fields with '|' in a fixed order, and
 * CheckIfAddPipe places the separators. A failed launch returns null.
 */
using System;
using System.IO;
using System.Text;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;

namespace Services.AddOn
{
	public class DBeaverAddOnConnector : BaseSessionAddOnOptionalConnector
	{
        private const string APPLICATION_EXECUTABLE = "Contents/MacOS/dbeaver";

		public override ExternalConnectionAddOnResult ConnectExternal(string parameters, Connection session)
		{
			var executablePath = InstallationPathService.GetFullPathForApplication("DBeaver");
			if (string.IsNullOrEmpty(executablePath) || executablePath.Trim().Length == 0 || executablePath.Contains(".Trash"))
			{
                UIService.ShowWarningMessage(MsgResources.UnableToFindDBeaverExecutable, logException: false);
				return null;
			}
			string path = Path.Combine(executablePath, APPLICATION_EXECUTABLE);
			if (!File.Exists(path))
			{
                UIService.ShowWarningMessage(MsgResources.UnableToFindDBeaverExecutable, logException: false);
				return null;
			}
			DBeaverConfiguration dBeaverConfiguration = DBeaverConfiguration.FromXml(parameters);
			// The builder is made with "-" as its prefix, but the switch names passed in below
			// already carry their own dash.
			ProcessArgumentBuilder processArgumentBuilder = new ProcessArgumentBuilder("-");
			if (dBeaverConfiguration.ConnectToDatabase)
			{
				// The whole spec is wrapped in double quotes. The field values inside it are not
				// escaped, so a quote in a value ends up in the argument as it is.
				processArgumentBuilder.AddSwitchAndValue("-con", "\"" + DBeaverAddOnConnector.SetConnectionStringText(dBeaverConfiguration) + "\"");
			}
			// The splash screen is turned off only when ShowSplashScreen is false. All the other
			// flags work the other way round, adding a switch only when their option is true.
			if (!dBeaverConfiguration.ShowSplashScreen)
			{
				processArgumentBuilder.AddSwitch("-nosplash");
			}
			if (dBeaverConfiguration.CleanCaches)
			{
				processArgumentBuilder.AddSwitch("-clean");
			}
			if (dBeaverConfiguration.CloseAllOpenTabs)
			{
				processArgumentBuilder.AddSwitch("-closeTabs");
			}
			if (dBeaverConfiguration.BringToFront)
			{
				processArgumentBuilder.AddSwitch("-bringToFront");
			}
			// CustomProperties is appended as a trailing value whatever ConnectToDatabase is. When
			// that option is set, the same text also ends the -con spec.
			if (!string.IsNullOrEmpty(dBeaverConfiguration.CustomProperties))
			{
				processArgumentBuilder.AddValue(dBeaverConfiguration.CustomProperties);
			}
			try
			{
				return BaseSessionAddOnOptionalConnector.Start(path, processArgumentBuilder.ToString());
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

		/// <summary>
		/// Adds a separator only when the builder already holds text, so the first field written
		/// has no leading '|'.
		/// </summary>
		private static void CheckIfAddPipe(StringBuilder str)
		{
			if (!string.IsNullOrEmpty(str.ToString()))
			{
				str.Append('|');
			}
		}

		/// <summary>
		/// Fields are written in a fixed order: name, driver, url, host, port, server, database,
		/// folder, user, password, then the custom properties as raw text. Empty strings are
		/// skipped, and so is a port of zero or below. For example, Name "prod", HostName "db1",
		/// Port 5432 and nothing else gives "name=prod|host=db1|port=5432". If every field is
		/// empty, the result is "", and the caller still quotes it.
		/// </summary>
		private static string SetConnectionStringText(DBeaverConfiguration configuration)
		{
			StringBuilder stringBuilder = new StringBuilder();
			if (!string.IsNullOrEmpty(configuration.Name))
			{
				stringBuilder.Append("name=" + configuration.Name);
			}
			if (!string.IsNullOrEmpty(configuration.Driver))
			{
				DBeaverAddOnConnector.CheckIfAddPipe(stringBuilder);
				stringBuilder.Append("driver=" + configuration.Driver);
			}
			if (!string.IsNullOrEmpty(configuration.URL))
			{
				DBeaverAddOnConnector.CheckIfAddPipe(stringBuilder);
				stringBuilder.Append("url=" + configuration.URL);
			}
			if (!string.IsNullOrEmpty(configuration.HostName))
			{
				DBeaverAddOnConnector.CheckIfAddPipe(stringBuilder);
				stringBuilder.Append("host=" + configuration.HostName);
			}
			if (configuration.Port > 0)
			{
				DBeaverAddOnConnector.CheckIfAddPipe(stringBuilder);
				stringBuilder.Append("port=" + configuration.Port.ToString());
			}
			if (!string.IsNullOrEmpty(configuration.Server))
			{
				DBeaverAddOnConnector.CheckIfAddPipe(stringBuilder);
				stringBuilder.Append("server=" + configuration.Server);
			}
			if (!string.IsNullOrEmpty(configuration.DatabaseName))
			{
				DBeaverAddOnConnector.CheckIfAddPipe(stringBuilder);
				stringBuilder.Append("database=" + configuration.DatabaseName);
			}
			if (!string.IsNullOrEmpty(configuration.Folder))
			{
				DBeaverAddOnConnector.CheckIfAddPipe(stringBuilder);
				stringBuilder.Append("folder=" + configuration.Folder);
			}
			if (!string.IsNullOrEmpty(configuration.Username))
			{
				DBeaverAddOnConnector.CheckIfAddPipe(stringBuilder);
				stringBuilder.Append("user=" + configuration.Username);
			}
			if (!string.IsNullOrEmpty(configuration.Password))
			{
				DBeaverAddOnConnector.CheckIfAddPipe(stringBuilder);
				stringBuilder.Append("password=" + configuration.Password);
			}
			if (!string.IsNullOrEmpty(configuration.CustomProperties))
			{
				DBeaverAddOnConnector.CheckIfAddPipe(stringBuilder);
				stringBuilder.Append(configuration.CustomProperties);
			}
			return stringBuilder.ToString();
		}
	}
}
