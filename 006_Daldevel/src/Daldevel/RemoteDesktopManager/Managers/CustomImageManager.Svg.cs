using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using Daldevel.Drawing;
using Daldevel.Resources;
using Daldevel.Utils;

namespace Daldevel.RemoteDesktopManager.Managers;

public static partial class CustomImageManager
{
    /// <summary>
    /// The custom image (an icon, or the user's SVG icon of that name, in the image's color) at a size: read from its
    /// PNG file, else drawn and written there; kept in the cache under the file's name.
    /// </summary>
    private static Image GetSvgImage(CustomImageColorDefinition colorDefinition, string imageName, int size, string fileName, Dictionary<string, Image> cache)
    {
        Image image;

        if (File.Exists(fileName))
        {
            using var stream = File.OpenRead(fileName);
            image = Image.FromStream(stream);
        }
        else
        {
            string svgRaw = GetCustomSvgRaw(imageName, colorDefinition?.ColorHex ?? "000000");
            image = ImageResources.SvgConverterService.Convert(svgRaw, $"{imageName}{size}x{size}", DpiManager.ScaleSize(size));
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            File.WriteAllBytes(fileName, ImageUtils.ToBytes(image, ImageFormat.Png));
        }

        cache[fileName] = image;
        return image;
    }

    /// <summary>
    /// The custom image in a color of each theme (light and dark appearances) at a size, kept in the cache.
    /// </summary>
    private static Image GetThemedSvgImage(ThemedCustomImageColorDefinition colorDefinition, string imageName, int size, string fileName, Dictionary<string, Image> cache)
    {
        Image image = GetThemedSvgImage(imageName, GetCustomSvgRaw(imageName, colorDefinition.ColorHex), GetCustomSvgRaw(imageName, colorDefinition.DarkColorHex), size);
        cache[fileName] = image;
        return image;
    }

    private static string GetCustomSvgRaw(string imageName, string colorHex)
    {
        string svgName = GetCustomSvgName(imageName);
        string svgFile = Path.Combine(FileManager.CustomSvgImagePath, $"{svgName}.svg");

        return File.Exists(svgFile) ? File.ReadAllText(svgFile) : ImageResources.GetCustomSvgRaw(svgName, colorHex);
    }
}
