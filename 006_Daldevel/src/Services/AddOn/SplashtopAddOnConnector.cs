/*
 * Launches Splashtop Business by creating a file for the session, opening it and deleting it, then
 * waits for the connection window to appear. Once the app is confirmed installed,
 * SplashtopManager.GenerateFile builds the file from the session. The window is found by polling
 * running processes for one whose main window title equals the session's computer name, or its
 * host when that is empty. The matching process is wrapped in the result, and exceptions are
 * logged and give null.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;

namespace Services.AddOn
{
    public class SplashtopAddOnConnector : BaseSessionAddOnOptionalConnector
    {
        private const string APPLICATION_NAME = "Splashtop Business";

        public override ExternalConnectionAddOnResult ConnectExternal(string parameters, Connection session)
        {
            var installationFolder = InstallationPathService.GetFullPathForApplication(APPLICATION_NAME);

            if (string.IsNullOrEmpty(installationFolder) ||
                installationFolder.Trim().Length == 0 ||
                installationFolder.Contains(".Trash"))
            {
                // Unlike most sibling connectors, a missing install is reported as an error built
                // from the generic message and the app name.
                UIService.ShowErrorMessage(string.Format(MsgResources.UnableToFindTheXApplicationMakeSureItSInstalled, APPLICATION_NAME));
                return null;
            }

            var file = RemoteDesktopManager.AddOn.SplashtopManager.GenerateFile(session);

            try
            {
                if (File.Exists(file))
                {
                    // The generated file is opened only if it exists. Otherwise the code goes
                    // straight to waiting for the window.
                    ProcessManager.Start(file, "", true, false, 0, true);
                    // Gives the launch 50 ms before the generated file is removed from disk.
                    Thread.Sleep(50);
                    File.Delete(file);
                }

                // The ComputerName field wins. An empty value falls back to session.AddOn.Host,
                // and that string must match a window title exactly.
                var computerName = session.AddOn.GetStringField("ComputerName", "");
                // If no window turns up, WaitForConnectionWindow returns null and the result wraps
                // a null process.
                return new ExternalConnectionAddOnResult(WaitForConnectionWindow(string.IsNullOrEmpty(computerName) ? session.AddOn.Host : computerName));
            }
            catch (Exception e)
            {
                LogManager.LogDebug(e, false, true);
                return null;
            }
        }

        public override ISessionEditorUserControl CreateEditor()
        {
            return null;
        }

        private static Process WaitForConnectionWindow(string host)
        {
            // Up to 100 rounds with a 50 ms sleep each, so roughly five seconds plus scan time
            // before giving up.
            for (int i = 100; i > 0; i--)
            {
                // Only processes with a non-empty main window title are kept, so background
                // processes are never matched.
                var watchForOpenSplashtopWindow = Process.GetProcesses().Where(p => !string.IsNullOrEmpty(p.MainWindowTitle)).ToList();

                foreach (var process in watchForOpenSplashtopWindow)
                {
                    // The match uses ordinal, case-sensitive equality: "Srv01" does not match a
                    // title of "srv01".
                    if (process.MainWindowTitle == host)
                    {
                        // This is called inside the caller's try block, so if the process exits
                        // between the scan and this lookup, the resulting exception is logged
                        // there and null is returned.
                        return Process.GetProcessById(process.Id);
                    }
                }

                Thread.Sleep(50);
                // Pumps UI events between polls so the interface keeps responding during the wait.
                ApplicationManager.DoEvents();
            }

            return null;
        }
    }
}
