using AppKit;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;
using Foundation;

namespace Daldevel.RemoteDesktopManager
{
    [Register("AppDelegate")]
    public class AppDelegate : NSApplicationDelegate
    {
        /// <summary>
        /// Starts the services and the application, opens the data source, checks for updates in the background when the
        /// options say so, then runs the command line: a command that is done (help, close...) ends the application with
        /// its code, once the sessions it opened have closed; otherwise the application keeps running and opens what the
        /// command line handed on (AutoOpenManager), and with /CloseOnDisconnect ends once those sessions have closed.
        /// </summary>
        public override void DidFinishLaunching(NSNotification notification)
        {
            string[] args = NSProcessInfo.ProcessInfo.Arguments.Skip(1).ToArray();

            ServiceInitializer.Initialize();
            TwoFactorManager.Register(new Business.GoogleAuthenticatorTwoFactorDescriptor());
            AddOnManager.Load();
            Application.Initialise();

            var applicationService = (ApplicationService)ServiceContainer.Resolve<IApplicationService>();
            int? exitCode = applicationService.InitializePhaseOne(args);
            if (exitCode.HasValue)
            {
                // Another instance runs: this one ends before the application started.
                Environment.Exit(exitCode.Value);
            }

            Application.Run();
            Application.Tick += ApplicationManager.OnApplicationTick;   // the periodic work
            LockManager.Hook();
            DataSourceManager.OpenDefaultDataSource();
            applicationService.InitializePhaseTwo(args);
            if (OptionManager.Options.CheckForUpdateAtStartup)
            {
                // The update check runs in the background, without holding up the start or the command line.
                Task.Run(UpdateManager.CheckForUpdateInBackground);
            }

            // An app left locked (its lock screen not passed) keeps running without acting on its command line.
            exitCode = LockManager.IsLocked ? null : ConsoleManager.ProcessArguments(args);
            if (exitCode.HasValue)
            {
                Environment.ExitCode = exitCode.Value;
            }
            else
            {
                AutoOpenManager.Open();
            }

            if (exitCode.HasValue || AutoOpenManager.CloseOnDisconnnect)
            {
                // The command line is done (or asked to close on disconnect); the sessions it opened keep the application
                // running until the last one closes.
                ConnectionManager.ConnectionClosed += TerminateOnceClosed;
                TerminateOnceClosed();
            }
        }

        void TerminateOnceClosed()
        {
            if (!ConnectionManager.HasRunningConnections)
            {
                NSApplication.SharedApplication.Terminate(this);
            }
        }

        /// <summary>
        /// Shuts the application down (its sessions close), then saves its options (those that the lock's password
        /// encrypts only when it opened them).
        /// </summary>
        public override void WillTerminate(NSNotification notification)
        {
            Application.Shutdown();
            OptionManager.SaveAllOptions();
        }
    }
}
