/*
 * Checks, on macOS, whether an application for an installation path entry can be found. It first
 * asks the shared NSWorkspace to locate each of the entry's check file names by application name.
 * If none is found, it tests for an executable override file under the variable-expanded base
 * path. It also searches the PATH environment variable for directories that hold a given
 * executable; GetDefaultPaths uses that search when PATH discovery is enabled.
 */
namespace Daldevel.RemoteDesktopManager.Managers
{
    using Daldevel.RemoteDesktopManager.Business;
    using Daldevel.RemoteDesktopManager.Properties;
    using Daldevel.Utils;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public static partial class InstallationPathManager
    {
        #region Static Methods

        public static bool CheckFileNameIsValid(string basePath, InstallationPathInfo installationPathInfo, string customExecutableOverride)
        {
            basePath = VariableManager.ExpandVariables(EngineCurrencyManager.CurrentEngine, basePath);
            // With no check file names nothing can be verified, so any base path is accepted.
            if (installationPathInfo.CheckFileNames.IsNullOrEmpty()) 
                return true; // no check file name

            foreach (string app in installationPathInfo.CheckFileNames)
                if (!string.IsNullOrEmpty(AppKit.NSWorkspace.SharedWorkspace.FullPathForApplication(app)))
                    return true;

            // An override stored in the options takes precedence over the caller's
            // customExecutableOverride; the caller's value is tried only when no stored override
            // exists.
            string executableOverride = GetExecutableOverride(installationPathInfo.Name);
            if (!string.IsNullOrEmpty(executableOverride))
            {
                return System.IO.File.Exists(CombinePath(basePath, executableOverride));
            }
            else if (!String.IsNullOrEmpty(customExecutableOverride))
            {
                return System.IO.File.Exists(CombinePath(basePath, customExecutableOverride));
            }
            return false;
        }

        public static void RegisterGlobalInstallationPaths(List<InstallationPathInfo> installationPathInfoList)
        {

        }

        /// <summary>
        /// Returns every PATH directory that directly contains exeName, or null when exeName is
        /// empty or PATH is unset. For example, PATH "/usr/bin:/opt/bin" with the file only in
        /// /opt/bin gives ["/opt/bin"].
        /// </summary>
        private static string[] GetPathExecutable(string exeName)
        {
            if (string.IsNullOrEmpty(exeName))
                return null;

            var pathEnv = Environment.GetEnvironmentVariable("PATH");
            if (pathEnv == null)
                return null;

            return pathEnv
                .Split(Path.PathSeparator)
                .Where(p => File.Exists(Path.Combine(p, exeName)))
                .ToArray();
        }
        #endregion
    }
}
