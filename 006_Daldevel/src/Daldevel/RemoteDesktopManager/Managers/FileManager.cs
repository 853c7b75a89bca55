/*
 * Computes the folder and file paths the app uses from three roots: the user's application data
 * folder, the local application data folder and the folder the program runs from. It also offers
 * helpers that open or reveal files through the system open command and that read, test or clean
 * file names. Several properties create their folder on each read through CreateDirectory, so
 * callers can write into the returned path directly; others, such as LogDirectory and
 * ResourcesDirectory, only combine paths. The option files share one base name and differ by
 * extension, each with a backup beside it that has ".bak" appended.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Daldevel.RemoteDesktopManager.Business.DataSources;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The app's folders and file names: options and logs in the user's application support folder,
    /// data sources and offline copies below it, the app's own resources beside the program.
    /// </summary>
    public static class FileManager
    {
        /// <summary>
        /// Name of the subfolder used under the application data, local application data and
        /// temporary folders.
        /// </summary>
        private const string APPLICATION_FOLDER = "Remote Desktop Manager";
        private const string OPTION_FILE = "RemoteDesktopManager.cfg";
        private const string BACKUP_EXTENSION = ".bak";

        public static string ApplicationDirectory => AppContext.BaseDirectory;

        /// <summary>
        /// Reading this creates the folder each time it is missing; every path built on it shares
        /// that effect.
        /// </summary>
        public static string ApplicationSupportDirectory => CreateDirectory(Path.Combine(ApplicationSupportDirectoryWithoutAppendingIdentifier, APPLICATION_FOLDER));

        public static string ApplicationSupportDirectoryWithoutAppendingIdentifier => Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create);

        /// <summary>
        /// The backup extension is appended, not swapped: "RemoteDesktopManager.encryption" becomes
        /// "RemoteDesktopManager.encryption.bak".
        /// </summary>
        public static string BackupOptionEncryptionFileName => CurrentOptionEncryptionFileName + BACKUP_EXTENSION;

        public static string BackupOptionExtensionFileName => CurrentOptionExtensionFileName + BACKUP_EXTENSION;

        public static string BackupOptionFileName => CurrentOptionFileName + BACKUP_EXTENSION;

        public static string BackupOptionSensitiveFileName => CurrentOptionSensitiveFileName + BACKUP_EXTENSION;

        public static string ConnectionLogFileName => Path.Combine(LogDirectory, "Connections.log");

        public static string CurrentDataSourceDirectory => DataSourceDefaultDirectory;

        public static string CurrentOptionDirectory => ApplicationSupportDirectory;

        /// <summary>
        /// ChangeExtension swaps ".cfg", so the option files sit side by side as
        /// RemoteDesktopManager.encryption, .extension, .sensitive and .layout.
        /// </summary>
        public static string CurrentOptionEncryptionFileName => Path.ChangeExtension(CurrentOptionFileName, ".encryption");

        public static string CurrentOptionExtensionFileName => Path.ChangeExtension(CurrentOptionFileName, ".extension");

        public static string CurrentOptionFileName => Path.Combine(CurrentOptionDirectory, OPTION_FILE);

        public static string CurrentOptionSensitiveFileName => Path.ChangeExtension(CurrentOptionFileName, ".sensitive");

        public static string CurrentOptionLayoutFileName => Path.ChangeExtension(CurrentOptionFileName, ".layout");

        /// <summary>
        /// The servers' certificates that the user trusted, by host, beside the options.
        /// </summary>
        public static string CurrentSSLCertificateKnownHostFileName => Path.Combine(CurrentOptionDirectory, "SSLCertificateKnownHosts.txt");

        /// <summary>
        /// The folders of individual data sources below this one are named by each data source's
        /// ID, as GetDataSourceDirectory builds them.
        /// </summary>
        public static string DataSourceDefaultDirectory => Path.Combine(ApplicationSupportDirectory, "DataSources");

        public static string DbLogFileName => Path.Combine(LogDirectory, "Database.log");

        public static string DefaultConfigurationFileName => Path.Combine(ApplicationDirectory, "Default.cfg");

        public static string ForbiddenPasswordFileName => Path.Combine(ApplicationSupportDirectory, "ForbiddenPasswords.txt");

        public static string HtmlAssetPath => Path.Combine(ResourcesDirectory, "Html");

        /// <summary>
        /// A separate root from ApplicationSupportDirectory; offline copies, recordings and local
        /// per-data-source folders are built on it.
        /// </summary>
        public static string LocalApplicationDirectory => CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), APPLICATION_FOLDER));

        public static string LogDebugFileName => Path.Combine(LogDirectory, "Debug.log");

        public static string LogFileName => Path.Combine(LogDirectory, "RemoteDesktopManager.log");

        public static string OfflineDataDirectory => Path.Combine(LocalApplicationDirectory, "Offline");

        public static string OpenSourceDirectory => Path.Combine(ResourcesDirectory, "OpenSource");

        public static IEnumerable<string> RecordingDataDirectories => new[] { Path.Combine(LocalApplicationDirectory, "Recordings") };

        public static string RepositoriesFileName => Path.Combine(ApplicationSupportDirectory, "Repositories.xml");

        public static string ResourcesDirectory => Path.Combine(ApplicationDirectory, "Resources");

        public static string TempDirectory => CreateDirectory(Path.Combine(Path.GetTempPath(), APPLICATION_FOLDER));

        public static string UpdateHistoryFileName => Path.Combine(ApplicationSupportDirectory, "UpdateHistory.xml");

        /// <summary>
        /// Only combined here, not created, unlike the ApplicationSupportDirectory it is built on.
        /// </summary>
        private static string LogDirectory => Path.Combine(ApplicationSupportDirectory, "Logs");

        /// <summary>
        /// Shows the file in the Finder.
        /// </summary>
        public static void BrowseFolder(string fileName)
        {
            // The open command with -R reveals the file in a Finder window instead of opening it;
            // passing the arguments as a list keeps a path with spaces as one argument.
            Process.Start("open", new[] { "-R", fileName });
        }

        public static string CurrentFavoriteRepositoryListFileName(BaseConnectionDataSource dataSource = null)
        {
            // Without a data source the file sits directly in the DataSources root rather than in
            // a data source's own folder.
            return Path.Combine(dataSource == null ? CurrentDataSourceDirectory : GetDataSourceDirectory(dataSource), "FavoriteRepositories.xml");
        }

        public static string CurrentMruFileName(BaseConnectionDataSource dataSource)
        {
            return Path.Combine(GetDataSourceDirectory(dataSource), "Mru.xml");
        }

        public static string GetCurrentFavoriteFolderListFileName(BaseConnectionDataSource dataSource = null)
        {
            return Path.Combine(dataSource == null ? CurrentDataSourceDirectory : GetDataSourceDirectory(dataSource), "FavoriteFolders.xml");
        }

        public static string GetDataSourceDirectory(BaseConnectionDataSource dataSource)
        {
            // The ID's GUID text names the folder, so renaming a data source leaves its files
            // where they are.
            return Path.Combine(DataSourceDefaultDirectory, dataSource.ID.ToString());
        }

        public static string GetDirectoryName(string path)
        {
            return Path.GetDirectoryName(path);
        }

        /// <summary>
        /// The encoding that the file's byte order mark names, else the default one (UTF-8 when none is given).
        /// </summary>
        public static Encoding GetFileEncoding(string filename, Encoding defaultEncoding = null)
        {
            using (var reader = new StreamReader(filename, defaultEncoding ?? Encoding.UTF8, true))
            {
                // StreamReader detects a byte order mark only on its first read; without this
                // Peek, CurrentEncoding would still report the default encoding even for a UTF-16
                // file.
                reader.Peek();
                return reader.CurrentEncoding;
            }
        }

        public static string GetFileMD5Hash(string filename)
        {
            using (var stream = File.OpenRead(filename))
            {
                // The 16-byte MD5 digest comes out as 32 lowercase hex digits.
                return Convert.ToHexString(MD5.HashData(stream)).ToLowerInvariant();
            }
        }

        public static string GetFileName(string path)
        {
            return Path.GetFileName(path);
        }

        public static decimal GetFileSizeInMB(decimal bytes)
        {
            // Divides by 1024 twice and keeps two decimals: 1572864 bytes give 1.5 and 1048576
            // give 1; decimal Math.Round rounds a midpoint to the even digit.
            return Math.Round(bytes / 1024 / 1024, 2);
        }

        public static string GetFullPath(string fileName)
        {
            return Path.GetFullPath(fileName);
        }

        /// <summary>
        /// An image of the app's own image folder is named by its file name alone; any other keeps its path.
        /// </summary>
        public static string GetImageNameFromDefaultDirectory(string filename)
        {
            var imageDirectory = Path.Combine(ResourcesDirectory, "Images");
            // TrimEnd drops a trailing separator so the folder can equal what GetDirectoryName
            // returns; the comparison is ordinal and case-sensitive. A file in Resources/Images
            // yields its bare file name, a file anywhere else keeps its full path.
            return string.Equals(Path.GetDirectoryName(filename), imageDirectory.TrimEnd(Path.DirectorySeparatorChar)) ? Path.GetFileName(filename) : filename;
        }

        public static string GetLocalAppDataDataSourceDirectory(BaseConnectionDataSource dataSource)
        {
            return Path.Combine(LocalApplicationDirectory, dataSource.ID.ToString());
        }

        public static string GetMIMEType(string fileName)
        {
            // Only the extension counts, in any case; a name with no extension or an unlisted one
            // gets "application/unknown".
            switch (Path.GetExtension(fileName).ToLowerInvariant())
            {
                case ".txt":
                    return "text/plain";
                case ".htm":
                case ".html":
                    return "text/html";
                case ".xml":
                    return "text/xml";
                case ".pdf":
                    return "application/pdf";
                case ".png":
                    return "image/png";
                case ".jpg":
                case ".jpeg":
                    return "image/jpeg";
                default:
                    return "application/unknown";
            }
        }

        public static string GetOfflineDataDirectory(BaseConnectionDataSource dataSource)
        {
            return Path.Combine(OfflineDataDirectory, dataSource.ID.ToString());
        }

        public static string GetOfflineDataDirectory(ConnectionEngine engine)
        {
            return GetOfflineDataDirectory(engine.DataSource);
        }

        public static string[] GetOfflineDataFileNames(ConnectionEngine engine)
        {
            var directory = GetOfflineDataDirectory(engine);
            // A data source that has no offline folder yields an empty array rather than an error.
            return Directory.Exists(directory) ? Directory.GetFiles(directory) : Array.Empty<string>();
        }

        public static string GetOfflineFileName(ConnectionEngine engine, string extension = null, bool isMeta = false)
        {
            // The defaults give "Offline.db"; isMeta with extension ".json" gives
            // "Offline.meta.json".
            return Path.Combine(GetOfflineDataDirectory(engine), (isMeta ? "Offline.meta" : "Offline") + (extension ?? ".db"));
        }

        public static bool IsRDMFile(string name)
        {
            return HasExtension(name, ".rdm");
        }

        public static bool IsRDPConfigurationFile(string name)
        {
            return HasExtension(name, ".rdp");
        }

        public static bool IsRDXFile(string fileName)
        {
            return HasExtension(fileName, ".rdx");
        }

        public static bool IsVNCConfigurationFile(string fileName)
        {
            return HasExtension(fileName, ".vnc");
        }

        /// <summary>
        /// Opens the file with the application that the system gives it.
        /// </summary>
        public static void Open(string fileName)
        {
            Process.Start("open", new[] { fileName });
        }

        /// <summary>
        /// Shortens a long name to the given size, keeping its start and its end around "...".
        /// </summary>
        public static string ReduceFileNameToSizeX(string fileName, int size = 150)
        {
            if (fileName == null || fileName.Length <= size)
                return fileName;

            // Three characters go to the ellipsis; the head takes half the rest rounded down and
            // the tail takes the remainder, so the result is exactly size long. With size 10,
            // "abcdefghijklmno" becomes "abc...lmno"; with 150, 73 head and 74 tail characters are
            // kept.
            var start = (size - 3) / 2;
            return fileName.Substring(0, start) + "..." + fileName.Substring(fileName.Length - (size - 3 - start));
        }

        public static string ReplaceInvalidChars(string fileName)
        {
            return Replace(fileName, Path.GetInvalidFileNameChars());
        }

        public static string ReplaceInvalidPathChars(string path)
        {
            return Replace(path, Path.GetInvalidPathChars());
        }

        public static void WriteAllText(string fileName, string text)
        {
            // Creates the parent folder first so the write also succeeds where that folder does
            // not yet exist.
            CreateDirectory(Path.GetDirectoryName(fileName));
            File.WriteAllText(fileName, text);
        }

        private static string CreateDirectory(string directory)
        {
            // Does nothing when the folder already exists; returning the path lets a property
            // create and return it in one expression.
            Directory.CreateDirectory(directory);
            return directory;
        }

        private static bool HasExtension(string name, string extension)
        {
            // Case is ignored, so "Backup.RDM" counts as an .rdm file.
            return string.Equals(Path.GetExtension(name), extension, StringComparison.OrdinalIgnoreCase);
        }

        private static string Replace(string name, char[] invalidChars)
        {
            // Each invalid character becomes one underscore, so the name keeps its length.
            return new string(name.Select(c => invalidChars.Contains(c) ? '_' : c).ToArray());
        }

        /// <summary>
        /// The custom images of the app (PNG files named after the image, "Large" or "Small").
        /// </summary>
        public static string CustomImagePath => Path.Combine(ApplicationSupportDirectory, "CustomImages");

        /// <summary>
        /// The user's own SVG icons.
        /// </summary>
        public static string CustomSvgImagePath => Path.Combine(ApplicationSupportDirectory, "CustomSvgImages");

        /// <summary>
        /// Where an empty file of each extension is made, to ask the system for the extension's icon.
        /// </summary>
        public static string ExtensionsDirectory => CreateDirectory(Path.Combine(ApplicationSupportDirectory, "Extensions"));

    

        /// <summary>
        /// The default templates of the entry kinds, one file per kind.
        /// </summary>
        public static string DefaultTypeTemplateDirectory => CreateDirectory(Path.Combine(ApplicationSupportDirectory, "DefaultTemplates"));

        /// <summary>
        /// The style sheets and images that the app's HTML pages find beside them.
        /// </summary>
        public static string HtmlAssetDirectory => CreateDirectory(Path.Combine(TempDirectory, "HtmlAssets"));
    }
}
