/*
 * Reports facts about the runtime, operating system and processes, and wraps a few process and
 * network actions. Most members are stateless reads of Environment, IntPtr or the file system.
 * IsServer alone caches its answer, and since DetermineServer returns false it is always false.
 * Network lookups return null or an empty string on handled failures instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;

namespace Daldevel.Utils
{
    public static class SystemUtils
    {
        public static string DotNetRunTimeVersion
        {
            // Returns the name of the folder holding the assembly that defines object, taken as
            // the runtime version label.
            get { return Path.GetFileName(Path.GetDirectoryName(typeof(object).Assembly.Location)); }
        }

        public static string[] InstalledFrameworkVersions
        {
            get
            {
                DirectoryInfo diNdpRoot = new DirectoryInfo(Environment.GetEnvironmentVariable("windir") + "\\Microsoft.NET\\Framework\\");
                DirectoryInfo[] rgdiVerDirs = diNdpRoot.GetDirectories();
                var strRetval = new List<string>();

                for (int i = 0; i < rgdiVerDirs.Length; i++)
                {
                    DirectoryInfo di = rgdiVerDirs[i];
                    FileInfo[] rgFiles = di.GetFiles("aspnet_regiis.exe");

                    // Only version folders that contain aspnet_regiis.exe are reported; a search
                    // for an exact file name returns at most one match.
                    if (rgFiles.Length == 1) {
                        strRetval.Add(di.Name);
                    }
                }

                return strRetval.ToArray();
            }
        }

        public static int IntPtrSize => IntPtr.Size;

        public static bool IsAspNetServer
        {
            get
            {
                try
                {
                    // Non-null data under the .appDomain key is treated as running inside an
                    // ASP.NET host; any exception counts as false.
                    return System.Threading.Thread.GetDomain().GetData(".appDomain") != null;
                }
                catch
                {
                    // Just in case for some reason this fails..
                }

                return false;
            }
        }

        public static bool IsElevatedPrivilege => Environment.UserName == "root";

        public static bool IsRunningInTerminalServices => false;

        private static bool? isServer = null;

        public static bool IsServer
        {
            get
            {
                if (!isServer.HasValue) {
                    isServer = DetermineServer();
                }

                return isServer.Value;
            }
        }

        public static bool IsUnix
        {
            get
            {
                var p = Environment.OSVersion.Platform;
                // The raw value 128 is accepted as a Unix platform in addition to the named
                // members.
                return p == PlatformID.Unix || p == PlatformID.MacOSX || p == (PlatformID)128;
            }
        }

        public static bool IsVistaOrBetter => Environment.OSVersion.Version.Major >= 6;

        public static bool IsWindows7OrBetter
            => (Environment.OSVersion.Version.Major > 6) ||   // OSSpecs 7 or later
               ((Environment.OSVersion.Version.Major == 6) && // OSSpecs Vista or Server 2008
                (Environment.OSVersion.Version.Minor >= 1)); // OSSpecs 7 or server 2008 R2

        public static bool IsWindowsVistaOrGreater => Environment.OSVersion.Version.Major >= 6;

        public static bool IsWindowsXPOrBetter => Environment.OSVersion.Version.Major >= 5;

        public static bool RunningInX64 => IntPtrSize == 8;

        public static bool RunningInX86 => IntPtrSize == 4;

        public static bool ApplicationIsRunning(string name)
        {
            if (string.IsNullOrEmpty(name)) {
                return false;
            }

            // GetProcessesByName expects names without an extension, so the suffix is stripped in
            // any case: tool.EXE becomes tool.
            if (name.EndsWith(".exe", StringComparison.CurrentCultureIgnoreCase)) {
                name = name.Substring(0, name.Length - 4);
            }

            return System.Diagnostics.Process.GetProcessesByName(name).Length > 0;
        }

        public static string GetDomainFromUserName(string userName)
        {
            if (string.IsNullOrEmpty(userName) || !userName.Contains("\\")) {
                return String.Empty;
            }

            var lastIndex = userName.IndexOf("\\", StringComparison.Ordinal);
            return userName.Substring(0, lastIndex);
        }

        public static string GetDriveLetter(string displayName)
        {
            if (string.IsNullOrEmpty(displayName) || displayName.Length < 4) {
                return String.Empty;
            }

            // With a single colon, the letter just before it is returned, so "Local Disk (c:)"
            // gives C.
            if (StringUtils.CharCount(displayName, ':') == 1) {
                var lastIndex = displayName.IndexOf(':');
                return displayName[lastIndex - 1].ToString().ToUpper();
            }

            // With several colons, the name is scanned for the (X:) pattern, with i at the closing
            // parenthesis: "Data: Disk (d:)" gives D.
            for (var i = 3; i < displayName.Length; i++) {
                if (displayName[i] == ')' && displayName[i - 1] == ':' && displayName[i - 3] == '(') {
                    return displayName.Substring(i - 2, 1).ToUpper();
                }
            }

            return String.Empty;
        }

        public static IPAddress GetExternalIPAddress()
        {
            WebClient client = new WebClient();
            string html;

            try
            {
                // The whole UTF-8 body must be a bare address; only WebException from the download
                // is caught, and a body that does not parse also gives null.
                html = System.Text.Encoding.UTF8.GetString(client.DownloadData("http://www.whatismyip.com/automation/n09230945.asp"));
            }
            catch (WebException)
            {
                return null;
            }

            try
            {
                return IPAddress.Parse(html);
            }
            catch
            {
                return null;
            }
        }

        public static string GetFullyQualifiedDomainName()
        {
            var domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            var hostName = Dns.GetHostName();

            // Host pc1 and domain corp.local give pc1.corp.local; an empty domain is contained in
            // any host name, so the host comes back unchanged.
            if (!hostName.Contains(domainName)) {
                hostName = hostName + "." + domainName;
            }

            return hostName;
        }

        public static bool TerminateProcess(string processName)
        {
            if (string.IsNullOrEmpty(processName)) {
                return false;
            }

            Process[] processes = System.Diagnostics.Process.GetProcessesByName(processName);

            // If the exact name finds nothing, it is retried with the trailing .exe removed in any
            // case, so app.EXE retries as app.
            if (processes.Length == 0 && processName.EndsWith(".EXE", StringComparison.OrdinalIgnoreCase)) {
                processName = processName.Remove(processName.LastIndexOf("."), 4);
                processes = System.Diagnostics.Process.GetProcessesByName(processName);
            }

            foreach (Process p in processes)
            {
                p.Kill();
            }

            // Returns true when at least one matching process was found and Kill was called on
            // each.
            return processes.Length > 0;
        }

        private static bool DetermineServer()
        {
            return false;
        }
    }
}
