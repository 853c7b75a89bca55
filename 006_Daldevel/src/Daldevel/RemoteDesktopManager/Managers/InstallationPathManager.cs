/*
 * Resolves where the external applications used by connection types are installed and stores those
 * locations in the options. Paths gathers every InstallationPathInfo from the connection type
 * descriptors, and Find looks entries up in it by name. GetPaths reads the stored value from one
 * of two places: a named options property, or the CustomInstallationPath list keyed by name. It
 * falls back to default directories when the stored value is empty, and SplitPath splits
 * multi-path values on ';' and expands them. EnsureConfigured combines these lookups with the
 * platform-specific CheckFileNameIsValid, and Save writes a path and an executable override back
 * to the options.
 */
namespace Daldevel.RemoteDesktopManager.Managers
{
    using Daldevel.RemoteDesktopManager.Business;
    using Daldevel.RemoteDesktopManager.Properties;
    using Daldevel.RemoteDesktopManager.Services;
    using Daldevel.Utils;
    using System;
    using System.IO;
    using System.Linq;

    public static partial class InstallationPathManager
    {
        #region Constants

        public const string APPLICATION_THINSTUFF_FILE_NAME = "tstsc.exe";
        public const string APPLICATION_THINSTUFF_NAME = "Thinstuff TSX Connection Client";

        public const string CHOCLATEY_APPLICATION_FILE_NAME = "chocolatey.bat";
        public const string CHOCLATEY_APPLICATION_NAME = "Chocolatey";
        public const string CHOCLATEY_APPLICATION_PATH = "%ChocolateyInstall%\\bin";
        public const string CHOCLATEY_APPLICATION_PATH_2 = "C:\\Chocolatey\\bin";

        public const string PROCESS_THINSTUFF_NAME = "tstsc";

        public const string SKYPE_APPLICATION_FILE_NAME = "skype.exe";
        public const string SKYPE_APPLICATION_NAME = "Skype";
        #endregion

        #region Properties
        /// <summary>
        /// Rebuilt from ApplicationManager.ConnectionTypeDescriptors on every read, so results
        /// follow the current descriptors and order: descriptor by descriptor, each descriptor's
        /// infos in turn.
        /// </summary>
        public static InstallationPathInfo[] Paths
        {
            get
            {
                var allPath = new System.Collections.Generic.List<InstallationPathInfo>();
                foreach (var descriptor in ApplicationManager.ConnectionTypeDescriptors)
                {
                    foreach (var installationPathInfo in descriptor.InstallationPathInfos) 
                    {
                        allPath.Add(installationPathInfo);
                    }
                }
                return allPath.ToArray();
            }
        }
        #endregion

        #region Methods
        #region Static Methods
        /// <summary>
        /// Passes no custom override, so after the check file names only an override stored in the
        /// options can make the check succeed.
        /// </summary>
        public static bool CheckFileNameIsValid(string basePath, InstallationPathInfo installationPathInfo)
        {
            return CheckFileNameIsValid(basePath, installationPathInfo, null);
        }

        public static bool EnsureConfigured(ConnectionEngine engine, string name)
        {
            return EnsureConfigured(engine, name, true);
        }

        /// <summary>
        /// Returns true as soon as one configured directory, or a default directory reached from an
        /// empty configured entry, exists and passes CheckFileNameIsValid. Returns false for an
        /// unknown name.
        /// </summary>
        public static bool EnsureConfigured(ConnectionEngine engine, string name, bool prompt)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var installationPathInfo = InstallationPathManager.Find(name);
            if (installationPathInfo == null) 
                return false;

            foreach (string path in installationPathInfo.PathValue)
            {
                // PathValue entries may be null; they become empty before expansion, and illegal
                // path characters are trimmed from the result.
                var sePath = FileUtils.TrimIllegalPathChars(VariableManager.ExpandVariables(engine, path.NullToEmpty()));

                if (!string.IsNullOrEmpty(sePath) && Directory.Exists(sePath) && InstallationPathManager.CheckFileNameIsValid(sePath, installationPathInfo))
                    return true;

                // Default paths are consulted only for an entry that expands to empty. A non-empty
                // entry naming a missing directory does not fall back. For example, with PathValue
                // ["", "/missing"], the defaults are tried for the first entry and only "/missing"
                // itself for the second.
                if (string.IsNullOrEmpty(sePath) && installationPathInfo.DefaultPaths != null)
                {
                    foreach (string defaultPath in installationPathInfo.DefaultPaths)
                    {
                        var fullPath = FileUtils.TrimIllegalPathChars(VariableManager.ExpandVariables(engine, defaultPath));
                        if (Directory.Exists(fullPath) && InstallationPathManager.CheckFileNameIsValid(fullPath, installationPathInfo))
                            return true;
                    }
                }
            }


            return false;
        }

        /// <summary>
        /// Linear search using ordinal string equality on Name; the first match in Paths wins, and
        /// null means the name is unknown.
        /// </summary>
        public static InstallationPathInfo Find(string name)
        {
            foreach (InstallationPathInfo installationPathInfo in InstallationPathManager.Paths)
            {
                if (installationPathInfo.Name == name)
                    return installationPathInfo;
            }
            return null;
        }

        /// <summary>
        /// Collects PATH directories holding any check file name (only when
        /// IncludeEnvironmentPathDiscovery is set), then every default path that exists after
        /// expansion. Duplicates are removed, so a directory found both ways appears once.
        /// </summary>
        public static string[] GetDefaultPaths(InstallationPathInfo installationPathInfo)
        {
            var defaultPaths = new System.Collections.Generic.List<string>();

            if (installationPathInfo.IncludeEnvironmentPathDiscovery)
            {
                var paths = installationPathInfo.CheckFileNames.SelectMany(GetPathExecutable).ToArray();

                if (!paths.IsNullOrEmpty())
                {
                    defaultPaths.AddRange(paths);
                }
            }

            // Expansion here uses EngineCurrencyManager.CurrentEngine, because this method
            // receives no engine parameter.
            var path2 = installationPathInfo.DefaultPaths?.Select(t => FileUtils.TrimIllegalPathChars(VariableManager.ExpandVariables(EngineCurrencyManager.CurrentEngine, t.NullToEmpty()))).Where(Directory.Exists).ToArray();
            if (path2 != null && !path2.IsNullOrEmpty())
                defaultPaths.AddRange(path2);

            return defaultPaths.Distinct().ToArray();
        }

        /// <summary>
        /// Returns the path of the first override whose Name equals applicationName, or null when
        /// there is none.
        /// </summary>
        public static string GetExecutableOverride(string applicationName)
        {
            foreach (var item in OptionManager.Options.ExecutableOverrideArray)
            {
                if (item.Name == applicationName)
                    return item.Path;
            }
            return null;
        }

        /// <summary>
        /// Returns null for an unknown name, and also when several paths exist and select is true.
        /// Otherwise it returns the first path, or an empty string for an empty array. For example,
        /// "C:\A;C:\B" yields "C:\A" with select false and null with select true.
        /// </summary>
        public static string GetPath(ConnectionEngine engine, string name, bool fullPath, bool withDefault, bool select)
        {
            var installationPathInfo = InstallationPathManager.Find(name);

            if (installationPathInfo == null) return null;

            var path = InstallationPathManager.GetPaths(engine, installationPathInfo, fullPath, withDefault);

            if (path.Length == 0) 
                return string.Empty;

            if (path.Length == 1 || !select) 
                return path[0];

            return null;
        }

        /// <summary>
        /// Gets the path from the RDM options.
        /// </summary>
        /// <param name="engine">The engine.</param>
        /// <param name="name">The RDM name of the application. Use one of the constants in InstallationPathManager.</param>
        /// <param name="fullPath">If true, the returned path will be expanded.
        /// If false, the returned path will contain original values as stored in the RDM settings (some variables may not be expanded).</param>
        /// <param name="withDefault">if true, will return default value when the value is not set.</param>
        /// <returns>All values separated by ";".
        /// Array of paths.
        /// It can be empty if no path is set.
        /// Null if the name is invalid.</returns>
        public static string[] GetPaths(ConnectionEngine engine, string name, bool fullPath, bool withDefault)
        {
            var installationPathInfo = InstallationPathManager.Find(name);

            return InstallationPathManager.GetPaths(engine, installationPathInfo, fullPath, withDefault);
        }

        /// <summary>
        /// Gets the path from the RDM options.
        /// </summary>
        /// <param name="engine">The engine.</param>
        /// <param name="installationPathInfo">The installation path information of the application.</param>
        /// <param name="fullPath">If true, the returned path will be expanded.
        /// If false, the returned path will contain original values as stored in the RDM settings (some variables may not be expanded).</param>
        /// <param name="withDefault">if true, will return default value when the value is not set.</param>
        /// <returns>All values separated by ";".
        /// Array of paths.
        /// It can be empty if no path is set.
        /// Null if the name is invalid.</returns>
        public static string[] GetPaths(ConnectionEngine engine, InstallationPathInfo installationPathInfo, bool fullPath, bool withDefault)
        {
            if (installationPathInfo == null) return null;

            string[] paths;

            // Without an options property, the value lives in CustomInstallationPathArray under
            // the application's Name.
            if (installationPathInfo.OptionPropertyName == null)
            {
                foreach (var installationPath in OptionManager.Options.CustomInstallationPathArray)
                {
                    if (installationPath.Name == installationPathInfo.Name)
                    {
                        // An empty stored path gives the first existing default directory when
                        // withDefault is set. Otherwise it gives a one-element array holding an
                        // empty string, not an empty array.
                        if (string.IsNullOrEmpty(installationPath.Path))
                        {
                            if (withDefault && installationPathInfo.DefaultPaths != null)
                            {
                                // The default path is returned already expanded, whatever fullPath
                                // says, because it does not pass through SplitPath.
                                var defaultPath = FirstExistingDefaultPath(engine, installationPathInfo);
                                if (!string.IsNullOrEmpty(defaultPath))
                                    return new string[] { defaultPath };
                            }

                            return new string[] { string.Empty };
                        }

                        return InstallationPathManager.SplitPath(engine, installationPath.Path, fullPath);
                    }
                }

                // A missing list entry is handled exactly like an entry with an empty path.
                if (withDefault && installationPathInfo.DefaultPaths != null)
                {
                    var defaultPath = FirstExistingDefaultPath(engine, installationPathInfo);
                    if (!string.IsNullOrEmpty(defaultPath))
                        return new string[] { defaultPath };
                }

                return new string[] { string.Empty };
            }

            // Reads the options property by name through reflection; a property whose value is not
            // a string yields null and so counts as empty.
            var path = ReflectionUtils.GetPropertyValue(OptionManager.Options, installationPathInfo.OptionPropertyName) as string;

            if (string.IsNullOrEmpty(path))
            {
                // This branch uses GetDefaultPaths, which may include PATH discovery and expands
                // with the current engine rather than the engine argument.
                if (InstallationPathManager.UseDefaultPaths(installationPathInfo, withDefault, out paths))
                    return paths;

                return new string[] { string.Empty };
            }

            return InstallationPathManager.SplitPath(engine, path, fullPath);
        }

        /// <summary>
        /// Builds the Skype entry. Its default path is the "Phone" subfolder of the folder that
        /// BusinessHelper.GetRegistryInstallPath returns for the Skype name, called with Program
        /// Files\Skype as its second argument. The value is stored in the SkypeInstallationPath
        /// options property.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<InstallationPathInfo> RegisterInstallationPaths()
        {
            var installationPaths = new System.Collections.Generic.List<InstallationPathInfo>();

            var skypePath = FileUtils.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), SKYPE_APPLICATION_NAME);

            installationPaths.Add(new InstallationPathInfo(
                    name: SKYPE_APPLICATION_NAME, 
                    connectionType: ConnectionType.Skype,
                    optionPropertyName: "SkypeInstallationPath", 
                    defaultPaths: FileUtils.Combine(BusinessHelper.GetRegistryInstallPath(SKYPE_APPLICATION_NAME, skypePath), "Phone"),
                    checkFileNames: SKYPE_APPLICATION_FILE_NAME, 
                    label: BusinessResources.SkypeInstallationPathLabel, 
                    commandPropertyName: string.Empty,
                    url: "https://www.skype.com",
                    applicationName: SKYPE_APPLICATION_NAME,
                    includeEnvironmentPathDiscovery: false));

            return installationPaths;
        }

        /// <summary>
        /// Save to the RDM Options with the specified values.
        /// </summary>
        /// <param name="installationPathInfo">The installation path information of the application.</param>
        /// <param name="path">The path to save. Can contain variables.</param>
        /// <param name="executableOverride">The executable override to save. Can contain variables.</param>
        public static void Save(InstallationPathInfo installationPathInfo, string path, string executableOverride)
        {
            if (installationPathInfo == null) return;

            // SetPath does not save on its own; the SaveOptions call at the end of
            // SetExecutableOverride follows it, so this order keeps both changes in one save.
            InstallationPathManager.SetPath(installationPathInfo, path);
            InstallationPathManager.SetExecutableOverride(installationPathInfo, executableOverride);
        }

        /// <summary>
        /// Splits on ';' and keeps empty segments, so "a;;b" gives three elements, the middle one
        /// empty; a null path gives [""]. With fullPath, each non-empty segment is expanded,
        /// trimmed and made absolute, and a segment that expands to nothing becomes empty.
        /// </summary>
        public static string[] SplitPath(ConnectionEngine engine, string path, bool fullPath)
        {
            var splittedPath = path.NullToEmpty().Split(';');
            if (fullPath)
            {
                for (int i = 0; i < splittedPath.Length; i++)
                {
                    if (!string.IsNullOrEmpty(splittedPath[i]))
                    {
                        string v = FileUtils.TrimIllegalPathChars(VariableManager.ExpandVariables(engine, splittedPath[i]));

                        if (string.IsNullOrEmpty(v))
                        {
                            splittedPath[i] = string.Empty;
                            continue;
                        }

                        splittedPath[i] = InstallationPathManager.GetFullPath(v);
                    }
                }
            }
            return splittedPath;
        }
        #endregion

        #region Private Static Methods
        /// <summary>
        /// When either part is empty, the other is returned alone. With no base path, File.Exists
        /// then tests the file name relative to the current directory.
        /// </summary>
        private static string CombinePath(string basePath, string checkFileName)
        {
            if (string.IsNullOrEmpty(basePath)) return checkFileName;
            if (string.IsNullOrEmpty(checkFileName)) return basePath;
            return FileUtils.Combine(basePath, checkFileName);
        }

        /// <summary>
        /// Path.GetFullPath throws on malformed paths; in that case the expanded value is returned
        /// unchanged, so SplitPath still yields a usable string.
        /// </summary>
        private static string GetFullPath(string value)
        {
            try
            {
                return Path.GetFullPath(value);
            }
            catch { }
            return value;
        }

        /// <summary>
        /// An empty value removes the first override with this Name. Otherwise the value updates
        /// that override or appends a new one. The options are saved in every case except a null
        /// info.
        /// </summary>
        private static void SetExecutableOverride(InstallationPathInfo installationPathInfo, string value)
        {
            if (installationPathInfo == null) return;

            if (string.IsNullOrEmpty(value))
            {
                // The index found in ExecutableOverrideArray is used to remove from
                // ExecutableOverrideList, so both must list the same entries in the same order.
                for (int i = 0; i < OptionManager.Options.ExecutableOverrideArray.Length; i++)
                {
                    if (OptionManager.Options.ExecutableOverrideArray[i].Name == installationPathInfo.Name)
                    {
                        OptionManager.Options.ExecutableOverrideList.RemoveAt(i);
                        break;
                    }
                }
            }
            else
            {
                CustomInstallationPath executableOverride = null;
                foreach (var e in OptionManager.Options.ExecutableOverrideArray)
                {
                    if (e.Name == installationPathInfo.Name)
                    {
                        executableOverride = e;
                        break;
                    }
                }

                if (executableOverride == null)
                {
                    executableOverride = new CustomInstallationPath();
                    executableOverride.Name = installationPathInfo.Name;
                    OptionManager.Options.ExecutableOverrideList.Add(executableOverride);
                }

                executableOverride.Path = value;
            }

            OptionManager.SaveOptions(false);
        }

        /// <summary>
        /// Mirrors the two storage modes of GetPaths: it updates or appends the named custom entry,
        /// or sets the options property by reflection. It does not save the options.
        /// </summary>
        private static void SetPath(InstallationPathInfo installationPathInfo, string path)
        {
            if (installationPathInfo == null) return;

            if (installationPathInfo.OptionPropertyName == null)
            {
                foreach (var installationPath in OptionManager.Options.CustomInstallationPathArray)
                {
                    if (installationPath.Name != installationPathInfo.Name)
                        continue;

                    installationPath.Path = path;
                    return;
                }
                OptionManager.Options.CustomInstallationPathList.Add(new CustomInstallationPath { Name = installationPathInfo.Name, Path = path });
            }
            else
            {
                ReflectionUtils.SetPropertyValue(OptionManager.Options, installationPathInfo.OptionPropertyName, path);
            }
        }

        /// <summary>
        /// Yields only the first of GetDefaultPaths. It returns false with paths null when
        /// withDefault is false or no default directory is found.
        /// </summary>
        private static bool UseDefaultPaths(InstallationPathInfo installationPathInfo, bool withDefault, out string[] paths)
        {
            paths = null;
            if (!withDefault) return false;

            var defaultPath = InstallationPathManager.GetDefaultPaths(installationPathInfo).FirstOrDefault();
            if (string.IsNullOrEmpty(defaultPath)) return false;

            paths = new string[] { defaultPath };
            return true;
        }

        /// <summary>
        /// The first of the default paths, its variables expanded, that exists.
        /// </summary>
        private static string FirstExistingDefaultPath(ConnectionEngine engine, InstallationPathInfo installationPathInfo)
        {
            // Expects DefaultPaths to be non-null, which both callers check first. Returns null
            // when no expanded default directory exists.
            return installationPathInfo.DefaultPaths.Select(t => FileUtils.TrimIllegalPathChars(VariableManager.ExpandVariables(engine, t.NullToEmpty()))).FirstOrDefault(Directory.Exists);
        }
        #endregion
        #endregion
    }
}
