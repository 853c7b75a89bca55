/*
 * Gives IFileService callers the application's directories, file names and file helpers, almost
 * entirely by reading or calling the static FileManager. Each path property is expression-bodied,
 * so it asks FileManager again on every access and nothing is cached here. If FileManager's answer
 * changes, callers see the new value. Only three strings are fixed in this class, and
 * CreateFileSystemWatcher is the one member that builds an object itself.
 */
using System.Collections.Generic;
using System.Text;

namespace Daldevel.RemoteDesktopManager.Services
{
	using System.IO;
	using Daldevel.RemoteDesktopManager.Business;
	using Daldevel.RemoteDesktopManager.Business.DataSources;
	using Daldevel.RemoteDesktopManager.Managers;

	public class FileService : IFileService
	{
		/// <summary>
		/// Fixed fallback MIME string kept in this class, while GetMIMEType delegates to
		/// FileManager.
		/// </summary>
		public string UNKNNOWN_MIME_TYPE => "application/unknown";

		/// <summary>
		/// Maps to FileManager's support directory without the appended identifier, not to a
		/// FileManager member of the same name.
		/// </summary>
		public string ApplicationDataDirectory => FileManager.ApplicationSupportDirectoryWithoutAppendingIdentifier;

		public string ApplicationDirectory => FileManager.ApplicationDirectory;

		public string ConnectionLogFileName => FileManager.ConnectionLogFileName;

		public string CurrentDataSourceDirectory => FileManager.CurrentDataSourceDirectory;

		public string CurrentOptionDirectory => FileManager.CurrentOptionDirectory;

		public string CurrentOptionFileName => FileManager.CurrentOptionFileName;

		public string DbLogFileName => FileManager.DbLogFileName;

		/// <summary>
		/// A literal base name. DefaultConfigurationFileName below comes from FileManager instead,
		/// and nothing here ties the two together.
		/// </summary>
		public string DefaultConfigurationBaseName => "Default.cfg";

		public string DefaultConfigurationFileName => FileManager.DefaultConfigurationFileName;

		public string DataSourceDefaultDirectory => FileManager.DataSourceDefaultDirectory;

		public string ForbiddenPasswordFileName => FileManager.ForbiddenPasswordFileName;

		public string HtmlAssetPath => FileManager.HtmlAssetPath;

		public string LocalApplicationDirectory => FileManager.LocalApplicationDirectory;

		public string LogDebugFileName => FileManager.LogDebugFileName;

		public string LogFileName => FileManager.LogFileName;

		public string OfflineDataDirectory => FileManager.OfflineDataDirectory;

		/// <summary>
		/// Returns whatever FileManager.RecordingDataDirectories yields on each access.
		/// </summary>
		public IEnumerable<string> RecordingDataDirectories => FileManager.RecordingDataDirectories;

		public string RepositoriesFileName => FileManager.RepositoriesFileName;

		public string ResourcesDirectory => FileManager.ResourcesDirectory;

		public string ServiceName => "FileService";

		public string TempDirectory => FileManager.TempDirectory;

		public string UpdateHistoryFileName => FileManager.UpdateHistoryFileName;

		public string OpenSourceDirectory => FileManager.OpenSourceDirectory;

		public void BrowseFolder(string fileName) => FileManager.BrowseFolder(fileName);

		/// <summary>
		/// The data source is optional here, null by default, and is passed on as given.
		/// CurrentMruFileName below has no such default and needs a data source.
		/// </summary>
		public string CurrentFavoriteRepositoryListFileName(BaseConnectionDataSource dataSource = null) => FileManager.CurrentFavoriteRepositoryListFileName(dataSource);

		public string CurrentMruFileName(BaseConnectionDataSource dataSource) => FileManager.CurrentMruFileName(dataSource);

		public string GetCurrentFavoriteFolderListFileName(BaseConnectionDataSource dataSource = null) => FileManager.GetCurrentFavoriteFolderListFileName(dataSource);

		public string GetDataSourceDirectory(BaseConnectionDataSource dataSource) => FileManager.GetDataSourceDirectory(dataSource);

		public string GetDirectoryName(string path) => FileManager.GetDirectoryName(path);

		public Encoding GetFileEncoding(string filename, Encoding defaultEncoding = null) => FileManager.GetFileEncoding(filename, defaultEncoding);

		public string GetFileMD5Hash(string filename) => FileManager.GetFileMD5Hash(filename);

		public string GetFileName(string path) => FileManager.GetFileName(path);

		/// <summary>
		/// Takes a byte count as a decimal and hands it on, so any rounding is FileManager's.
		/// </summary>
		public decimal GetFileSizeInMB(decimal bytes) => FileManager.GetFileSizeInMB(bytes);

		public string GetFullPath(string fileName) => FileManager.GetFullPath(fileName);

		public string GetImageNameFromDefaultDirectory(string filename) => FileManager.GetImageNameFromDefaultDirectory(filename);

		public string GetLocalAppDataDataSourceDirectory(BaseConnectionDataSource dataSource) => FileManager.GetLocalAppDataDataSourceDirectory(dataSource);

		public string GetOfflineDataDirectory(BaseConnectionDataSource dataSource) => FileManager.GetOfflineDataDirectory(dataSource);

		/// <summary>
		/// Second overload, keyed on an engine rather than a data source and forwarded the same
		/// way.
		/// </summary>
		public string GetOfflineDataDirectory(ConnectionEngine engine) => FileManager.GetOfflineDataDirectory(engine);

		/// <summary>
		/// The optional extension and isMeta are always passed explicitly, so FileManager receives
		/// these defaults, null and false, when the caller omits them.
		/// </summary>
		public string GetOfflineFileName(ConnectionEngine engine, string extension = null, bool isMeta = false) => FileManager.GetOfflineFileName(engine, extension, isMeta); 

		public string[] GetOfflineDataFileNames(ConnectionEngine engine) => FileManager.GetOfflineDataFileNames(engine);

		public bool IsRDMFile(string name) => FileManager.IsRDMFile(name);

		public bool IsRDPConfigurationFile(string name) => FileManager.IsRDPConfigurationFile(name);

		public bool IsRDXFile(string fileName) => FileManager.IsRDXFile(fileName);

		public bool IsVNCConfigurationFile(string fileName) => FileManager.IsVNCConfigurationFile(fileName);

		public void Open(string fileName) => FileManager.Open(fileName);

		/// <summary>
		/// size defaults to 150 for callers typed as FileService and is forwarded unchanged.
		/// </summary>
		public string ReduceFileNameToSizeX(string fileName, int size = 150) => FileManager.ReduceFileNameToSizeX(fileName, size);

		public string ReplaceInvalidChars(string fileName) => FileManager.ReplaceInvalidChars(fileName);

		public void WriteAllText(string fileName, string text) => FileManager.WriteAllText(fileName, text);

		public string GetMIMEType(string fileName) => FileManager.GetMIMEType(fileName);

		public string ReplaceInvalidPathChars(string path) => FileManager.ReplaceInvalidPathChars(path);

		/// <summary>
		/// Each call builds a new watcher, and nothing here keeps or shares it. The full name
		/// selects this namespace's FileSystemWatcher and makes clear it is not System.IO's, which
		/// is also imported.
		/// </summary>
		public IFileSystemWatcher CreateFileSystemWatcher() => new Daldevel.RemoteDesktopManager.Services.FileSystemWatcher();
	}
}
