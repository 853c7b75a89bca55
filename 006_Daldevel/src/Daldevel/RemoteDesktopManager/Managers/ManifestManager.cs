using System.IO;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Reads the files that the app carries in its assembly (report templates, scripts, style sheets).
    /// </summary>
    public static class ManifestManager
    {
        /// <exception cref="FileNotFoundException">The assembly carries no such file.</exception>
        public static string GetText(string resourceName)
        {
            using Stream stream = typeof(ManifestManager).Assembly.GetManifestResourceStream(resourceName) ?? throw new FileNotFoundException("No resource " + resourceName, resourceName);
            using var reader = new StreamReader(stream);
            return reader.ReadToEnd();
        }

        /// <summary>
        /// A style sheet made ready to be a template's partial: a "{{" in it stays text.
        /// </summary>
        public static string PrepareCssText(string cssText)
        {
            return cssText.Replace("{{", "\\{{");
        }
    }
}
