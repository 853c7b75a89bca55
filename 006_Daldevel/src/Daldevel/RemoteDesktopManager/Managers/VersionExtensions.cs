using System;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class VersionExtensions
    {
        /// <summary>
        /// The version belongs to another major release than the running application; no version is no mismatch.
        /// </summary>
        public static bool IsMajorVersionMismatch(this Version version)
        {
            return version != null && version.Major != SystemManager.AssemblyVersionAsVersion.Major;
        }
    }
}
