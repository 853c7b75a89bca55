/*
 * Replaces the macOS option folder with a Free edition's option folder, a sibling whose name is
 * the option folder path plus ".free". It asks the user unless the current option folder is empty,
 * backs up both folders, deletes the current one, moves the Free folder into its place, renames
 * its files to the main edition's prefix, and then relaunches the app. Each step runs only if the
 * previous one succeeded, so nothing is deleted before both backups exist.
 */
using System.Linq;
using System;
using System.IO;
using System.Diagnostics;
using AppKit;
using Foundation;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class EditionMigrationManager
    {
        /// <summary>
        /// Set just before the relaunch and termination, so code running during shutdown can tell
        /// the exit comes from a migration.
        /// </summary>
        public static bool Migrating { get; private set; } = false;
        
        public static void AttemptToMigrate(bool optionDirectoryEmpty)
        {
            if (OptionManager.Options.EditionMigrationDisabled)
            {
                // The user has ignored the message.
                return;
            }

            var appSupportPath = FileManager.ApplicationSupportDirectory;
            var freeOptionFolderPath = appSupportPath + ".free";

            // Only top-level files are counted, so a Free folder that holds only subfolders is
            // treated as empty.
            if (!Directory.Exists(freeOptionFolderPath) || Directory.EnumerateFiles(freeOptionFolderPath).Count() < 1)
            {
                // There's no Free option folder to import or it's empty.
                return;
            }

            // The question is skipped when the current option folder is empty; declining sets
            // EditionMigrationDisabled so the user is not asked again.
            if (!optionDirectoryEmpty &&
                !Kernel.UIService.ShowDynamicOptionsMessage(question: "A Remote Desktop Manager Free option folder was found. Do you want to migrate it and overwrite the Remote Desktop Manager option folder with it?",
                                                            details: $"A backup (.bak) of both folders will be made. The application will relaunch automatically.\r\n\r\nRDM option folder:\r\n{appSupportPath}\r\n\r\nRDM Free option folder:\r\n{freeOptionFolderPath}",
                                                            options: new[] { (header: "Migrate", value: true), (header: "Do not migrate", value: false) }))
            {
                OptionManager.Options.EditionMigrationDisabled = true;
                return;
            }

            // A backup failure aborts before any folder is touched.
            if (!BackupFolder(freeOptionFolderPath))
            {
                Kernel.UIService.ShowErrorMessage($"Failed to backup Remote Desktop Manager Free option folder ({freeOptionFolderPath.ToString()}).");
                return;
            }

            if (!optionDirectoryEmpty && !BackupFolder(appSupportPath))
            {
                Kernel.UIService.ShowErrorMessage($"Failed to backup Remote Desktop Manager option folder ({appSupportPath.ToString()}).");
                return;
            }

            try
            {
                // Directory.Move needs the target to be absent, hence the delete first; if the
                // move then fails, the backups are all that remain.
                Directory.Delete(appSupportPath, true);
                Directory.Move(freeOptionFolderPath, appSupportPath);
            }
            catch (Exception e)
            {
                LogManager.LogError(e);
                Kernel.UIService.ShowErrorMessage($"Failed to move {freeOptionFolderPath} to {appSupportPath}.");
                return;
            }

            string[] filesInAppSupportFolder;
            try
            {
                // Files carrying the Free edition's name prefix are renamed to the main edition's
                // prefix; a failure on one file is logged and the loop continues.
                filesInAppSupportFolder = Directory.GetFiles(appSupportPath, "RemoteDesktopManagerFree.*");
            }
            catch(Exception e)
            {
                LogManager.LogError(e);
                Kernel.UIService.ShowErrorMessage($"Failed to list files in {appSupportPath}.");
                return;
            }

            foreach (var filepath in filesInAppSupportFolder)
            {
                // Replace works on the whole path string, so every occurrence of the prefix in the
                // path is replaced, not only the one in the file name.
                var newFilepath = filepath.Replace("RemoteDesktopManagerFree.", "RemoteDesktopManager.");
                try
                {
                    File.Move(filepath, newFilepath);
                }
                catch (Exception e)
                {
                    LogManager.LogError(e);
                }
            }

            Migrating = true;
            // The shell sleeps five seconds, then opens the bundle path passed as $0, so the new
            // instance starts after this one has quit; passing the path as a separate argument
            // avoids quoting it inside the script.
            var relaunchStartInfo = new ProcessStartInfo("/bin/sh");
            relaunchStartInfo.ArgumentList.Add("-c");
            relaunchStartInfo.ArgumentList.Add("sleep 5; open \"$0\"");
            relaunchStartInfo.ArgumentList.Add(NSBundle.MainBundle.BundlePath);
            Process.Start(relaunchStartInfo);
            NSApplication.SharedApplication.Terminate(null);
            Migrating = false;
        }

        /// <summary>
        /// Copies the folder to folder + ".bak", or to the first free name among ".bak2", ".bak3"
        /// and so on (i starts at 1 and is pre-incremented). Returns false after logging if the
        /// copy throws.
        /// </summary>
        private static bool BackupFolder(string folder)
        {
            var backupFolder = folder + ".bak";
            var cleanPath = backupFolder;
            var i = 1;
            while (Directory.Exists(cleanPath))
            {
                cleanPath = backupFolder + ++i;
            }

            try
            {
                Daldevel.Utils.FileUtils.CopyDirectoryContent(folder, cleanPath, false);
            }
            catch (Exception e)
            {
                LogManager.LogError(e);
                return false;
            }

            return true;
        }
    }
}
