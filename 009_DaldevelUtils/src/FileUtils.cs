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
            return file.Exists && file.Length > 0;
        }

        public static byte[] ReadAllBytes(string fileName)
        {
            return File.ReadAllBytes(fileName);
        }

        public static string ReadAllText(string fileName)
        {
            return File.ReadAllText(fileName);
        }

        /// <summary>
        /// The two paths joined; a missing part counts as empty.
        /// </summary>
        public static string Combine(string path1, string path2)
        {
            return Path.Combine(path1 ?? string.Empty, path2 ?? string.Empty);
        }
    }
}
