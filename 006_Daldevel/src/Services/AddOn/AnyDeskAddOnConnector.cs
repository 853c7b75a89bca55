/*
 * Starts AnyDesk for a session host. It first finds the app bundle, turning down a missing, blank
 * or trashed install, and checks that the executable sits inside it. With a stored add-on
 * password, it runs the executable itself and passes the password on standard input. Without one,
 * it opens an anydesk: URL. Any failure shows a warning or returns null, and no exception reaches
 * the caller.
 */
using System;
using System.Diagnostics;
using System.IO;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;

namespace Services.AddOn
{
	public class AnyDeskAddOnConnector : BaseSessionAddOnOptionalConnector
	{
		private const string APPLICATION_EXECUTABLE = "Contents/MacOS/AnyDesk";
		private const string URL_SCHEME = "anydesk:";

		public override ExternalConnectionAddOnResult ConnectExternal(string parameters, Connection session)
		{
			var executablePath = InstallationPathService.GetFullPathForApplication("AnyDesk");
            // Trim().Length == 0 catches a path made only of whitespace, which IsNullOrEmpty lets
            // through. A path containing ".Trash" means the only copy found is in the Trash.
            if (string.IsNullOrEmpty(executablePath) || executablePath.Trim().Length == 0 || executablePath.Contains(".Trash"))
            {
                UIService.ShowWarningMessage(string.Format(MsgResources.UnableToFindTheXApplicationMakeSureItSInstalled, "AnyDesk"), logException: false);
                return null;
            }

            var path = Path.Combine(executablePath, APPLICATION_EXECUTABLE);

			// This check also runs for the URL branch, even though that branch never starts this
			// file directly.
			if (!File.Exists(path))
			{
				UIService.ShowWarningMessage(AddOnResources.UnableToFindAnyDeskExecutable, logException: false);
				return null;
			}

			if (!String.IsNullOrEmpty(session.AddOn.Password))
			{
				var arg = new ProcessArgumentBuilder(String.Empty);
				var info = new ProcessStartInfo();
				arg.AddValue(session.AddOn.Host);
				arg.AddValue("--with-password");
				// Redirecting standard input needs UseShellExecute set to false. Without the
				// redirect, StandardInput below would not be available.
				info.RedirectStandardInput = true;
				info.UseShellExecute = false;
				info.Arguments = arg.ToString();
				info.FileName = path;

				try
				{
					var anyDesk = Process.Start(info);

					// The password is written only while the process is still running. Closing the
					// stream afterwards signals the end of input.
					if ((anyDesk != null) && (!anyDesk.HasExited))
					{
						anyDesk.StandardInput.WriteLine(session.AddOn.Password);
						anyDesk.StandardInput.Flush();
						anyDesk.StandardInput.Close();
					}

					return new ExternalConnectionAddOnResult(anyDesk);
				}
				catch (Exception)
				{
				}
				return null;
			}

			try
			{
				ProcessManager.Start(URL_SCHEME + session.AddOn.Host, "", true, false, 0, true);

				// Opening a URL gives no process handle, so the result carries a null process and
				// the caller cannot track the session.
				return new ExternalConnectionAddOnResult((Process)null);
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
