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
    }
}
