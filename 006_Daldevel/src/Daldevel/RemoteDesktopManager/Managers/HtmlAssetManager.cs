using System;
using System.IO;
using HandlebarsDotNet;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The files that the app's HTML pages use (style sheets, images, fonts): put in the assets folder and linked from
    /// the page, or carried in the page itself.
    /// </summary>
    public static class HtmlAssetManager
    {
        /// <summary>
        /// Puts a file that the app carries (a resource named after its folder, "…Images.Chest.png") in that folder of
        /// the assets folder.
        /// </summary>
        public static void DeployAsset(string resourceName, string folder)
        {
            string fileName = resourceName.Substring(resourceName.LastIndexOf("." + folder + ".", StringComparison.Ordinal) + folder.Length + 2);
            string path = Path.Combine(FileManager.HtmlAssetDirectory, folder, fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));

            using Stream resource = typeof(HtmlAssetManager).Assembly.GetManifestResourceStream(resourceName) ?? throw new FileNotFoundException("No resource " + resourceName, resourceName);
            using FileStream file = File.Create(path);
            resource.CopyTo(file);
        }

        /// <summary>
        /// The image tag of a file of the assets folder: linked, or carried in the page.
        /// </summary>
        public static string GetAssetHtmlImage(string assetPath, bool embed, string width = null, string height = null)
        {
            string path = Path.Combine(FileManager.HtmlAssetDirectory, assetPath);
            string source = embed ? "data:image/png;base64," + Convert.ToBase64String(File.ReadAllBytes(path)) : new Uri(path).AbsoluteUri;
            string size = (width == null ? string.Empty : $" width=\"{width}\"") + (height == null ? string.Empty : $" height=\"{height}\"");

            return $"<img src=\"{source}\"{size} />";
        }

        /// <summary>
        /// A style sheet for a page: carried in it, or written in the assets folder under its name and linked.
        /// </summary>
        public static string GetAssetHtmlCss(string fileName, bool embed, string cssContent)
        {
            if (embed)
            {
                return "<style type=\"text/css\">" + cssContent + "</style>";
            }

            string path = Path.Combine(FileManager.HtmlAssetDirectory, fileName);
            File.WriteAllText(path, cssContent);
            return $"<link rel=\"stylesheet\" type=\"text/css\" href=\"{new Uri(path).AbsoluteUri}\" />";
        }

        /// <summary>
        /// The pages' font, Open Sans: the font files are not shipped, the system's Open Sans is used where installed.
        /// </summary>
        public static string GetOpenSansCssFont(bool embed)
        {
            return GetAssetHtmlCss(null, true, "@font-face { font-family: 'Open Sans'; src: local('Open Sans'), local('OpenSans-Regular'); }");
        }

        /// <summary>
        /// Gives a template its style sheet (or font) under a partial's name.
        /// </summary>
        public static void RegisterExternalCss(IHandlebars context, string name, string cssText)
        {
            context.RegisterTemplate(name, cssText);
        }

        public static void RegisterExternalFont(IHandlebars context, string name, string fontText)
        {
            RegisterExternalCss(context, name, fontText);
        }
    }
}
