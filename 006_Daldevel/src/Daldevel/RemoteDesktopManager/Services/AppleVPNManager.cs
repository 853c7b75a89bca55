/*
 * Lists and toggles system VPN configurations through ACNEServicesManager. The private Services
 * property loads the configurations and waits on the current run loop for the asynchronous
 * callback, and the public members read the names or connect and disconnect a service by name.
 * Every access to Services starts a fresh load, so each public call reloads.
 */
using System.Linq;

using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.VPNUtil;

using Foundation;

namespace Daldevel.RemoteDesktopManager.Services;

public static class AppleVPNManager
{
    public static string[] ServicesNames => Services.Select(service => service.Name).ToArray();

    private static ACNEService[] Services
    {
        get
        {
            bool completed = false;
            ACNEService[] services = [];
            // The handler can run later on the run loop. It stores the services only on success
            // and marks completion either way.
            ACNEServicesManager.SharedNEServicesManager.LoadConfigurationsWithHandler(error =>
            {
                if (error is not null)
                {
                    LogManager.LogSilentError($"Failed to load VPN services configuration with error: {error.LocalizedDescription} ({error.Code})");
                }
                else
                {
                    services = ACNEServicesManager.SharedNEServicesManager.NEServices;
                }
                
                completed = true;
            });

            int loadConfigRetryCount = 10; // in seconds
            NSDate loadConfigRetryDate = NSDate.FromTimeIntervalSinceNow(1);
            // Pumps the current run loop in one-second slices so the callback can be delivered.
            // The loop stops once completed is set, after ten slices, or when RunUntil returns
            // false. If it stops early, the empty array is returned.
            while (!completed && loadConfigRetryCount > 0 && NSRunLoop.Current.RunUntil(NSRunLoopMode.Default, loadConfigRetryDate))
            {
                loadConfigRetryCount--;
                loadConfigRetryDate = NSDate.FromTimeIntervalSinceNow(1);
            }
            
            return services;
        }
    }

    public static void StartService(string serviceName)
    {
        // The name match is exact and case-sensitive, and an unknown name does nothing.
        Services.FirstOrDefault(service => service.Name.Equals(serviceName))?.Connect();
    }

    public static void StopService(string serviceName)
    {
        Services.FirstOrDefault(service => service.Name.Equals(serviceName))?.Disconnect();
    }
}
