/*
 * Resolves where external applications are installed: configured-path queries go to
 * InstallationPathManager with the engine, while GetFullPathForApplication asks macOS directly
 * through NSWorkspace and involves neither the manager nor any instance.
 */
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Business;
using AppKit;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class InstallationPathService : IInstallationPathService
    {
        public string ServiceName => "InstallationPathService";
        public string SkypeApplicationName => "Skype";

        public bool EnsureConfigured(ConnectionEngine engine, string name, bool prompt = true)
        { 
            return InstallationPathManager.EnsureConfigured(engine, name, prompt);
        }

        /// <summary>
        /// Static, so it can be called without a service instance; NSWorkspace returns null when it
        /// cannot locate the application, so callers should check the result.
        /// </summary>
        public static string GetFullPathForApplication(string applicationName)
        {
            return NSWorkspace.SharedWorkspace.FullPathForApplication(applicationName);
        }

        public string GetPath(ConnectionEngine engine, string name, bool fullPath, bool withDefault, bool select)
        {
            return InstallationPathManager.GetPath(engine, name, fullPath, withDefault, select);
        }

        public string[] GetPaths(ConnectionEngine engine, InstallationPathInfo installationPathInfo, bool fullPath, bool withDefault)
        {
            return InstallationPathManager.GetPaths(engine, installationPathInfo, fullPath, withDefault);
        }
    }
}
