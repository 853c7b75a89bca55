/*
 * Exposes runtime, assembly and operating-system facts behind ISystemService. Most members read
 * straight through to the static SystemManager. The .NET framework description, OS support check,
 * Metal check and OS description are computed here from platform APIs. VersionOverride is the one
 * writable member, and it changes SystemManager's state for every other reader.
 */
using AppKit;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Foundation;
using Metal;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class SystemService : ISystemService
    {
        public bool AllowInternetAccess => SystemManager.AllowInternetAccess;

        public string AssemblyCompany => SystemManager.AssemblyCompany;

        public string AssemblyCopyright => SystemManager.AssemblyCopyright;

        public string DotNetVersion
        {
            // Read from RuntimeInformation on each access rather than from SystemManager, so it
            // reports the framework this process is actually running on.
            get { return RuntimeInformation.FrameworkDescription; }
        }

        public string AssemblyVersion => SystemManager.AssemblyVersion;

        public Version AssemblyVersionAsVersion => SystemManager.AssemblyVersionAsVersion;

        public int CurrentMemoryUsage => SystemManager.CurrentMemoryUsage;

        public string DotNetRunTime => SystemManager.DotNetRunTime;

        public bool IsDevelopmentComputer => SystemManager.IsDevelopmentComputer;

        public bool IsInternetConnected => SystemManager.AllowInternetAccess;

        public bool IsSupportedOS
        {
            get
            {
                var version = NSProcessInfo.ProcessInfo.OperatingSystemVersion;
                // Accepts 10.9 and later. For example, 10.8 gives false, 10.9 and 10.15 give true,
                // and 11.0 gives true through the major-version test alone.
                return version.Major > 10 || (version.Major == 10 && version.Minor >= 9);
            }
        }

        /// <summary>
        /// True when the platform reports a system default Metal device, and false when it returns
        /// null.
        /// </summary>
        public bool MetalSupported => MTLDevice.SystemDefault != null;

        public string OSInfo
        {
            get
            {
                // When the plist is present, its product name is joined with " Version V (Build
                // B)", built from its user-visible version and build keys.
                if (File.Exists("/System/Library/CoreServices/SystemVersion.plist"))
                {
                    var systemVersionDictionary = NSDictionary.FromFile("/System/Library/CoreServices/SystemVersion.plist");
                    var name = systemVersionDictionary.ValueForKey((NSString)"ProductName").ToString();
                    var version = string.Format(" Version {0} (Build {1})", systemVersionDictionary.ValueForKey((NSString)"ProductUserVisibleVersion").ToString(), systemVersionDictionary.ValueForKey((NSString)"ProductBuildVersion").ToString());
                    return name + version;
                }
                else
                {
                    // Fallback when the plist file is absent: the process info version string is
                    // prefixed with a fixed product label.
                    var version = NSProcessInfo.ProcessInfo.OperatingSystemVersionString;
                    return "Mac OS X " + version;
                }
            }
        }
        public Process Process => SystemManager.Process;

        public string RunningArchitectureBit => SystemManager.RunningArchitectureBit;

        public string ServiceName => "SystemService";

        /// <summary>
        /// The setter writes into SystemManager, so the new value is seen by everything that reads
        /// SystemManager.VersionOverride.
        /// </summary>
        public Version VersionOverride { get => SystemManager.VersionOverride; set => SystemManager.VersionOverride = value; }
    }
}
