namespace Daldevel.Utils
{
    public static class FileUtils
    {
        /// <summary>
        /// The file exists and holds something.
        /// </summary>
        public static bool FileIsValid(string fileName)
        {
            var file = new FileInfo(fileName);
            // FileInfo.Exists is false for a folder. An empty file counts as not valid.
            return file.Exists && file.Length > 0;
        }

        public static byte[] ReadAllBytes(string fileName)
        {
            return File.ReadAllBytes(fileName);
        }

        public static string ReadAllText(this string fileName)
        {
            return File.ReadAllText(fileName);
        }

        /// <summary>
        /// The two paths joined; a missing part counts as empty.
        /// </summary>
        public static string Combine(string path1, string path2)
        {
            // Path.Combine throws on null, hence the empty strings. A rooted path2 replaces path1
            // entirely.
            return Path.Combine(path1 ?? string.Empty, path2 ?? string.Empty);
        }

        /// <summary>
        /// The path without the characters that a path cannot hold, and without surrounding blanks and quotes.
        /// </summary>
        public static string TrimIllegalPathChars(string path)
        {
            if (string.IsNullOrEmpty(path))
                return path;

            // Order matters: invalid characters go first, then surrounding blanks, then
            // surrounding quotes. So ` "/tmp/a" ` gives "/tmp/a". Quotes inside the path stay.
            return new string(path.Where(c => Array.IndexOf(Path.GetInvalidPathChars(), c) < 0).ToArray()).Trim().Trim('"');
        }

        public static string GetExtension(string fileName)
        {
            return Path.GetExtension(fileName);
        }

        public static void SetFileReadOnly(string fileName, bool readOnly)
        {
            // A missing file is left alone, with no exception.
            if (File.Exists(fileName))
                new FileInfo(fileName).IsReadOnly = readOnly;
        }

        /// <summary>
        /// Copies the files and folders of a folder into another, made when missing; an existing file is replaced only when asked.
        /// </summary>
        public static void CopyDirectoryContent(string sourceDirectory, string destinationDirectory, bool overwrite)
        {
            // CreateDirectory does nothing when the folder exists. Sub-folders are made by the
            // recursive call.
            Directory.CreateDirectory(destinationDirectory);
            foreach (var file in Directory.GetFiles(sourceDirectory))
                File.Copy(file, Path.Combine(destinationDirectory, Path.GetFileName(file)), overwrite);
            foreach (var directory in Directory.GetDirectories(sourceDirectory))
                CopyDirectoryContent(directory, Path.Combine(destinationDirectory, Path.GetFileName(directory)), overwrite);
        }

        /// <summary>
        /// Deletes a folder's files and, when recursive, its sub-folders, leaving out the extensions, files and sub-folders
        /// named; the folder itself stays when asked to or when something in it stays.
        /// </summary>
        public static void DeleteDirectory(string directory, bool recursive, bool ignoreErrors, bool keepDirectory, bool deleteReadOnly, string[] excludedExtensions, string[] excludedFiles, string[] excludedDirectories)
        {
            if (!Directory.Exists(directory))
                return;
            try
            {
                // The three exclusion arrays must not be null.
                foreach (var file in Directory.GetFiles(directory))
                {
                    // GetFiles returns full paths, so excludedFiles must hold full paths.
                    // Extensions include the dot (".txt"). Both comparisons are case-sensitive.
                    if (excludedFiles.Contains(file) || excludedExtensions.Contains(Path.GetExtension(file)))
                        continue;
                    try
                    {
                        // Setting Normal clears the read-only attribute before the delete.
                        if (deleteReadOnly)
                            File.SetAttributes(file, FileAttributes.Normal);
                        File.Delete(file);
                    }
                    catch (Exception e) when (ignoreErrors && (e is IOException || e is UnauthorizedAccessException))
                    {
                    }
                }
                if (recursive)
                {
                    // Sub-folders are always removed once empty. Only the top folder obeys
                    // keepDirectory.
                    foreach (var subDirectory in Directory.GetDirectories(directory).Where(d => !excludedDirectories.Contains(d)))
                        DeleteDirectory(subDirectory, true, ignoreErrors, false, deleteReadOnly, excludedExtensions, excludedFiles, excludedDirectories);
                }
                // The delete is not recursive, so anything excluded or left behind keeps the
                // folder.
                if (!keepDirectory && !Directory.EnumerateFileSystemEntries(directory).Any())
                    Directory.Delete(directory);
            }
            catch (Exception e) when (ignoreErrors && (e is IOException || e is UnauthorizedAccessException))
            {
            }
        }
    }
}
