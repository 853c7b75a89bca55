/*
 * Pulls one named entry out of a xar archive by running the xar command-line tool twice: first to
 * list the entry and learn the relative path it extracts to, then to extract it into a fresh
 * temporary directory. The caller gets that directory back through tempDirectory so it can clean
 * up; the directory is created even when the listing is empty and null is returned.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Daldevel.RemoteDesktopManager.Business
{
    public static class XarHelper
    {
        public static string ExtractFileFromXarFile(string xarFilename, string internalFilename, out string tempDirectory)
        {
            if (!File.Exists(xarFilename))
            {
                tempDirectory = null;
                return null;
            }

            var tempFolder = Path.GetTempPath();
            tempDirectory = Path.Combine(tempFolder, Guid.NewGuid().ToString());

            Directory.CreateDirectory(tempDirectory);

            string rpmName = GetXarOutputFile(xarFilename, internalFilename);

            if (string.IsNullOrEmpty(rpmName))
            {
                return null;
            }

            ProcessStartInfo processInfo = new ProcessStartInfo
            {
                FileName = "xar",
                ArgumentList = { "-xf", xarFilename, internalFilename ?? string.Empty },
                UseShellExecute = false,
                WorkingDirectory = tempDirectory
            };

            Process process = Process.Start(processInfo);
            process.WaitForExit();

            // Null when xar ran but left no file at the listed path.
            var output = Path.Combine(tempDirectory, rpmName);
            return File.Exists(output) ? output : null;
        }

        private static string GetXarOutputFile(string xarFilename, string internalFilename)
        {
            ProcessStartInfo processInfo = new ProcessStartInfo
            {
                FileName = "xar",
                ArgumentList = { "-tf", xarFilename ?? string.Empty, internalFilename ?? string.Empty },
                UseShellExecute = false,
                RedirectStandardOutput = true
            };

            var process = Process.Start(processInfo);
            process.WaitForExit();
            // Only the first line of the listing is read; an empty listing gives null.
            return process.StandardOutput.ReadLine();
        }
    }
}
