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
        /// Starts the services and the application, opens the data source, then runs the command line: a command that is
        /// done (help, filter, close...) ends the application with its code; otherwise the application keeps running.
        /// </summary>
        public override void DidFinishLaunching(NSNotification notification)
        {
            string[] args = NSProcessInfo.ProcessInfo.Arguments.Skip(1).ToArray();

            ServiceInitializer.Initialize();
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
            DataSourceManager.OpenDefaultDataSource();
            applicationService.InitializePhaseTwo(args);

            exitCode = ((ConsoleService)ServiceContainer.Resolve<IConsoleService>()).Run(args);
            if (exitCode.HasValue)
            {
                Environment.ExitCode = exitCode.Value;
                NSApplication.SharedApplication.Terminate(this);
            }
        }

        public override void WillTerminate(NSNotification notification)
        {
            Application.Shutdown();
        }
    }
}
