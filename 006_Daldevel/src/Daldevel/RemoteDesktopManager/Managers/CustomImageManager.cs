/*
 * Maps custom image names to colors, palette types, SVG base names and rendered images, and moves
 * images stored on each connection into shared system vault images. An image name is either a base
 * name with a color name inside it, as in "ServerBlue", or "SYS_" plus a connection type ID. The
 * static constructor fills the color list and the descriptor table that every lookup reads.
 * Rendered images are cached per file path in two dictionaries, and the SVG set list is read from
 * disk only once. Migration groups connections by image bytes, asks the user what to move, then
 * lets FindOrCreateSystemImage reuse or create a vault image for each connection before saving
 * images and then connections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AppKit;
using CoreGraphics;
using Daldevel.Drawing;
using Daldevel.Images;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.Resources;
using Daldevel.Utils;

namespace Daldevel.RemoteDesktopManager.Managers;

public static partial class CustomImageManager
{
    /// <summary>
    /// Names starting with this prefix are looked up in the descriptor table before any color-name
    /// matching is tried.
    /// </summary>
    public const string SystemPrefix = "SYS_";

    /// <summary>
    /// Color definitions in registration order; lookups take the first name that matches, so the
    /// order decides the result when one name contains several color names.
    /// </summary>
    private static readonly List<CustomImageColorDefinition> definitions = new();
    /// <summary>
    /// Keyed by SystemPrefix plus a type ID, with values of IConnectionTypeDescriptor; a missing
    /// key yields null, which the pattern checks below treat as no match.
    /// </summary>
    private static readonly Hashtable descriptors = new();
    private static readonly Dictionary<string, Image> largeImages = new();
    private static readonly Dictionary<string, Image> smallImages = new();
    /// <summary>
    /// Remembered answer to the duplicate-image prompt during a migration: 0 reuses the existing
    /// vault image, 1 creates a new one, 2 skips the connection, and any other value asks the user.
    /// Each migration run sets it to -1 before its loop.
    /// </summary>
    private static int applyToAllDuplicateAction = 0;
    /// <summary>
    /// Stays null until GetCustomLargesImages first loads it from disk; it is never reloaded
    /// afterwards.
    /// </summary>
    private static List<CustomImageSet> customImageSets = null;

    static CustomImageManager()
    {
        // The hex strings are six digits with no leading '#', and each matches the RGB bytes
        // passed to NSColor on the next line.
        definitions.Add(new CustomImageColorDefinition("Blue", "2481EB",
            NSColor.FromCalibratedRgb(0x24, 0x81, 0xEB), ImagePaletteType.CustomImageBlue));
        definitions.Add(new CustomImageColorDefinition("Forest", "339900",
            NSColor.FromCalibratedRgb(0x33, 0x99, 0x00), ImagePaletteType.CustomImageForest));
        definitions.Add(new CustomImageColorDefinition("Green", "00FF00",
            NSColor.FromCalibratedRgb(0x00, 0xFF, 0x00), ImagePaletteType.CustomImageGreen));
        definitions.Add(new CustomImageColorDefinition("Grey", "787878",
            NSColor.FromCalibratedRgb(0x78, 0x78, 0x78), ImagePaletteType.CustomImageGrey));
        definitions.Add(new CustomImageColorDefinition("Orange", "FF9900",
            NSColor.FromCalibratedRgb(0xff, 0x99, 0x00), ImagePaletteType.CustomImageOrange));
        definitions.Add(new CustomImageColorDefinition("Purple", "CC66CC",
            NSColor.FromCalibratedRgb(0xcc, 0x66, 0xcc), ImagePaletteType.CustomImagePurple));
        definitions.Add(new CustomImageColorDefinition("Red", "FF0000",
            NSColor.FromCalibratedRgb(0xff, 0x00, 0x00), ImagePaletteType.CustomImageRed));
        definitions.Add(new CustomImageColorDefinition("Royal", "3300CC",
            NSColor.FromCalibratedRgb(0x33, 0x00, 0xcc), ImagePaletteType.CustomImageRoyal));
        definitions.Add(new CustomImageColorDefinition("Yellow", "EAB766",
            NSColor.FromCalibratedRgb(0xea, 0xb7, 0x66), ImagePaletteType.CustomImageYellow));
        // The themed entry is registered last, so name matching reaches it only after the nine
        // single-color names fail; GetCustomImageColorHex depends on that position.
        definitions.Add(new ThemedCustomImageColorDefinition("Black", "0A0A0A",
            NSColor.FromCalibratedRgb(0x0A, 0x0A, 0x0A), "F5F5F5", NSColor.FromCalibratedRgb(0xF5, 0xF5, 0xF5)));

        // Data-entry descriptors are registered first, so if a connection type uses the same
        // TypeID, AddDescriptor keeps the data-entry one.
        foreach (DataEntryConnectionTypeDescriptor descriptor in DataEntryConnectionTypeManager.Descriptors)
        {
            AddDescriptor($"{SystemPrefix}{descriptor.TypeID}", descriptor);
        }

        foreach (ConnectionTypeDescriptor descriptor in ConnectionTypeManager.Descriptors)
        {
            AddDescriptor($"{SystemPrefix}{descriptor.TypeID}", descriptor);
        }
    }

    public static string DefaultColorName => "Blue";
    public static string DefaultSamplePrefix => "Sample";

    /// <summary>
    /// Returns a copy, so callers cannot change the registered list.
    /// </summary>
    public static CustomImageColorDefinition[] Definitions => definitions.ToArray();

    public static Connection[] Images => EngineCurrencyManager.GlobalEngine.GlobalCustomImages;

    public static void DeleteImage(Connection connection)
    {
        if (connection == null)
        {
            return;
        }

        EngineCurrencyManager.GlobalEngine.DeleteImage(connection);
    }

    /// <summary>
    /// Matches by prefix, unlike the other lookups, which use Contains; "RedServer" gives the Red
    /// color, but "ServerRed" gives (null, null). A themed match returns its light and dark colors,
    /// and a plain match returns null as the dark color.
    /// </summary>
    public static (Color color, Color darkColor) ExtractColor(string imageName)
    {
        if (string.IsNullOrEmpty(imageName))
        {
            return (null, null);
        }

        foreach (CustomImageColorDefinition definition in definitions)
        {
            if (imageName.StartsWith(definition.Name))
            {
                return definition is ThemedCustomImageColorDefinition themedImageDefinition
                    ? (themedImageDefinition.Color, themedImageDefinition.DarkColor)
                    : (definition.Color, null);
            }
        }

        return (null, null);
    }

    /// <summary>
    /// Any themed definition is returned without a name check, and the hex depends on the current
    /// UI theme. Since Black comes last, a name matching none of the nine earlier names gets
    /// "0A0A0A" in light theme or "F5F5F5" in dark theme; for example "ServerOrange" stops at
    /// Orange and returns "FF9900".
    /// </summary>
    public static string GetCustomImageColorHex(string imageName)
    {
        string name = imageName;

        foreach (CustomImageColorDefinition definition in definitions)
        {
            if (definition is ThemedCustomImageColorDefinition themedCustomImageDefinition)
            {
                return UIService.Theme == Theme.Dark
                    ? themedCustomImageDefinition.DarkColorHex
                    : themedCustomImageDefinition.ColorHex;
            }

            if (name.Contains(definition.Name))
            {
                return definition.ColorHex;
            }
        }

        return "000000";
    }

    /// <summary>
    /// A "SYS_" name with no registered descriptor is not rejected; it falls through to color-name
    /// matching. For example, "ServerRed" contains "Red" and yields CustomImageRed, while a name
    /// containing no color name yields null.
    /// </summary>
    public static ImagePaletteType? GetCustomImagePaletteType(string imageName)
    {
        string name = imageName;

        if (imageName.StartsWith(SystemPrefix, StringComparison.Ordinal))
        {
            if (descriptors[imageName] is IConnectionTypeDescriptor descriptor)
            {
                return descriptor.ImagePaletteType;
            }
        }

        foreach (CustomImageColorDefinition definition in definitions)
        {
            if (name.Contains(definition.Name))
            {
                return definition.ImagePaletteType;
            }
        }

        return null;
    }

    /// <summary>
    /// The result is a new array on each call, but the sets inside are the cached objects that
    /// every caller shares.
    /// </summary>
    public static CustomImageSet[] GetCustomLargesImages()
    {
        if (customImageSets == null)
        {
            customImageSets = LoadCustomSvgImageSets();
        }

        return customImageSets.ToArray();
    }

    /// <summary>
    /// Returns the descriptor's SVG name for a registered "SYS_" name. Otherwise only the first
    /// matching color name is stripped, with every occurrence removed by Replace; "ServerBlue"
    /// becomes "Server", and a name with no color name comes back unchanged.
    /// </summary>
    public static string GetCustomSvgName(string connectionImageName)
    {
        if (string.IsNullOrEmpty(connectionImageName))
        {
            return null;
        }

        if (connectionImageName.StartsWith(SystemPrefix))
        {
            if (descriptors[connectionImageName] is IConnectionTypeDescriptor descriptor)
            {
                return descriptor.SvgName;
            }
        }

        foreach (CustomImageColorDefinition definition in definitions)
        {
            if (connectionImageName.Contains(definition.Name))
            {
                connectionImageName = connectionImageName.Replace(definition.Name, string.Empty);
                break;
            }
        }

        return connectionImageName;
    }

    /// <summary>
    /// Builds a single NSImage holding both renderings so AppKit can pick the right one for the
    /// current appearance. Each SVG is rasterized at the DPI-scaled pixel size, while the combined
    /// image keeps the unscaled point size.
    /// </summary>
    public static Image GetThemedSvgImage(string imageName, string svgRawLight, string svgRawDark, int size)
    {
        NSImage lightImage = (NSImage)ImageResources.SvgConverterService.Convert(svgRawLight, $"{imageName}{size}x{size}_LightMode", DpiManager.ScaleSize(size));
        NSImage darkImage = (NSImage)ImageResources.SvgConverterService.Convert(svgRawDark, $"{imageName}{size}x{size}_DarkMode", DpiManager.ScaleSize(size));

        NSImage image = new NSImage
        {
            Size = new CGSize(size, size),
            Name = $"{imageName}{size}x{size}",
        };

        image.AddRepresentations(lightImage.Representations());

        NSImageRep[] reps = darkImage.Representations();
        // Tagging the dark representations with DarkAqua is what makes AppKit choose them in dark
        // mode; the light ones carry no appearance and serve as the default.
        reps.ForEach((rep) => rep.SetAppearanceName(NSAppearance.NameDarkAqua));

        image.AddRepresentations(reps);
        return image;
    }

    public static bool IsImageManagementAvailable(ConnectionEngine engine)
    {
        EngineCurrencyManager.AssertNotNull(ref engine, true);

        // Every condition must hold: the engine is online, its data source supports both the
        // global vault and custom images, custom images are allowed, and the role has the
        // ManageCustomImages right.
        return !engine.IsOffline && engine.DataSource.IsGlobalVaultSupported &&
               engine.DataSource.IsCustomImageSupported && ImageManager.AllowCustomImage(engine) &&
               engine.Role.HasAccess(SecurityRoleDataSourceRight.ManageCustomImages);
    }

    /// <summary>
    /// "SYS_" names return the descriptor's default large image. Any other name gets a 32-point SVG
    /// rendering, cached under the path built from the image name plus "Large.png".
    /// </summary>
    public static Image LoadCustomLargeImage(string imageName)
    {
        if (imageName.StartsWith(SystemPrefix))
        {
            if (descriptors[imageName] is IConnectionTypeDescriptor descriptor)
            {
                return descriptor.DefaultLargeImage;
            }
        }

        // The path string only serves as the cache key here; for example, image name "ServerBlue"
        // gives the key "<CustomImagePath>/ServerBlueLarge.png".
        string fileName = $"{FileUtils.Combine(FileManager.CustomImagePath, imageName)}Large.png";

        if (largeImages.ContainsKey(fileName))
        {
            return largeImages[fileName];
        }

        return LoadSvgImage(imageName, 32, fileName, largeImages);
    }

    /// <summary>
    /// Mirrors LoadCustomLargeImage at 16 points, with a separate cache and "Small.png" keys, so
    /// the two sizes never collide.
    /// </summary>
    public static Image LoadCustomSmallImage(string imageName)
    {
        if (imageName.StartsWith(SystemPrefix))
        {
            if (descriptors[imageName] is IConnectionTypeDescriptor descriptor)
            {
                return descriptor.DefaultSmallImage;
            }
        }

        string fileName = $"{FileUtils.Combine(FileManager.CustomImagePath, imageName)}Small.png";

        if (smallImages.ContainsKey(fileName))
        {
            return smallImages[fileName];
        }

        return LoadSvgImage(imageName, 16, fileName, smallImages);
    }

    public static void SaveImage(Connection connection, bool cacheOnly = false)
    {
        if (connection == null)
        {
            return;
        }

        EngineCurrencyManager.GlobalEngine.SaveImage(connection, cacheOnly);
    }

    public static bool SelectCustomImage(ConnectionEngine engine, Image defaultImage, string defaultSvgName,
        bool isIntegratedImageOnly, string imageName, byte[] imageBytes, string initialImageID, bool isConnection,
        out CustomImageInfo imageInfo)
    {
        imageInfo = null;

        return false;
    }

    public static void MigrateCustomImages(ConnectionEngine engine)
    {
        EngineCurrencyManager.AssertNotNull(ref engine, true);

        // byte[] keys compare by reference, so grouping by content is done by scanning the keys
        // with SequenceEqual rather than by dictionary lookup; connections whose images have
        // identical bytes share one group.
        Dictionary<byte[], List<Connection>> customImages = new();
        DialogResult confirmMigrationResult;
        int radioCommandLinkValue;
        List<Connection> connectionsToProcess = new();
        List<Connection> customImagesToAdd = new();

        try
        {
            UIService.ShowWaitProgress(MsgResources.FetchingCustomImages);

            foreach (Connection connection in ConnectionManager.Connections)
            {
                // Skips null connections and connections without an image.
                if (connection is not { HasImage: true })
                {
                    continue;
                }

                var key = customImages.Keys.FirstOrDefault(k => k.SequenceEqual(connection.Image));

                if (key != null)
                {
                    customImages[key].Add(connection);
                }
                else
                {
                    customImages.Add(connection.Image, new List<Connection> { connection });
                }
            }
        }
        finally
        {
            UIService.HideWaitProgress();
        }

        // An empty grouping ends the run with a message before any prompt is shown.
        if (customImages.Count == 0)
        {
            UIService.ShowMessage(MsgResources.NoCustomImagesFound);
            return;
        }

        (confirmMigrationResult, radioCommandLinkValue) = UIService.ShowGenericCommandLinkPrompt(
            ImageResources.DashboardMigrateCustomImagesLarge,
            MsgResources.YouAreAboutToMigrateYourCustomImagesToSystemVaultImages,
            new[]
            {
                MsgResources.MigrateAllImagesFromCurrentVault, MsgResources.SelectImagesToMigrate
            });

        if (confirmMigrationResult == DialogResult.Cancel)
        {
            return;
        }

        // Option 0 is "migrate all images from current vault", option 1 is "select images to
        // migrate", in the order passed to the prompt.
        switch (radioCommandLinkValue)
        {
            case 0:
            {
                Core.ISelectedImagesToMigrateResult folderResult = UIService.ShowMigrateVaultCustomImages();

                if (folderResult.Canceled)
                {
                    return;
                }

                string folder = folderResult.Folder;

                // Resetting the remembered answer makes the first duplicate in this run prompt the
                // user again, whatever an earlier migration chose.
                applyToAllDuplicateAction = -1;

                foreach (Connection connection in customImages.Keys.SelectMany(key => customImages[key]))
                {
                    (string imageId, Connection image) = FindOrCreateSystemImage(connection, folder, customImagesToAdd);

                    // An empty ID means the user chose to skip this duplicate, so the connection
                    // keeps its embedded image and is not saved.
                    if (string.IsNullOrEmpty(imageId))
                    {
                        continue;
                    }

                    // A new image is added to the list at once, so later connections with the same
                    // bytes reuse it through FindOrCreateSystemImage instead of creating another
                    // one.
                    if (image != null)
                    {
                        customImagesToAdd.Add(image);
                    }

                    // The connection now points to the vault image by ID, and its embedded image,
                    // MD5 and name are cleared so only the reference remains.
                    connection.CustomImageID = imageId;
                    connection.Image = null;
                    connection.ImageMD5 = string.Empty;
                    connection.ImageName = string.Empty;

                    connectionsToProcess.Add(connection);
                }

                break;
            }
            case 1:
            {
                Core.ISelectedImagesToMigrateResult result =
                    UIService.ShowMigrateCertainCustomImages(engine, customImages.Keys);

                if (result.Canceled)
                {
                    return;
                }

                List<CustomImageInfo> images = result.Images;

                if (images == null)
                {
                    return;
                }

                string folder = result.Folder;

                applyToAllDuplicateAction = -1;

                foreach (CustomImageInfo customImageInfo in images)
                {
                    // The user's choices are mapped back to groups by byte content; a choice with
                    // no matching group is ignored.
                    byte[] key = customImages.Keys.FirstOrDefault(k =>
                        k.SequenceEqual(customImageInfo.OriginalByteArray));

                    if (key == null)
                    {
                        continue;
                    }

                    foreach (Connection connection in customImages[key])
                    {
                        (string imageId, Connection image) = FindOrCreateSystemImage(connection, folder, customImagesToAdd);

                        if (string.IsNullOrEmpty(imageId))
                        {
                            continue;
                        }

                        if (image != null)
                        {
                            customImagesToAdd.Add(image);
                        }

                        connection.CustomImageID = imageId;
                        connection.Image = null;
                        connection.ImageMD5 = string.Empty;
                        connection.ImageName = string.Empty;

                        connectionsToProcess.Add(connection);
                    }
                }

                break;
            }
            default:
            {
                return;
            }
        }

        try
        {
            UIService.ShowWaitProgress(MsgResources.MigratingCustomImagesToSystemVaultImages);

            // New vault images are saved before the connections that refer to them by ID.
            EngineCurrencyManager.GlobalEngine.SaveImages(customImagesToAdd.ToArray());
            EngineCurrencyManager.CurrentUIEngine.DataSource.SaveConnections(engine, connectionsToProcess.ToArray());
        }
        finally
        {
            UIService.HideWaitProgress();
            // The completion message is shown from the finally block, so it appears even if a save
            // throws.
            UIService.ShowMessage(MsgResources.MigrationCompleted);
        }
    }

    /// <summary>
    /// Silently keeps the first descriptor registered for a key.
    /// </summary>
    private static void AddDescriptor(string key, IConnectionTypeDescriptor connectionTypeDescriptor)
    {
        if (descriptors.ContainsKey(key))
        {
            return;
        }

        descriptors.Add(key, connectionTypeDescriptor);
    }

    /// <summary>
    /// Returns the vault image ID to assign and, only when a new image was made, that new image for
    /// the caller to queue. A (null, null) result means the connection should be skipped.
    /// </summary>
    private static (string imageId, Connection connection) FindOrCreateSystemImage(Connection image, string folder, List<Connection> imagesToAdd)
    {
        // an entry with the same image as one before it in this migration takes the system image made for that one
        Connection added = imagesToAdd.FirstOrDefault(item => item.CustomImage.Image.SequenceEqual(image.Image));

        if (added != null)
        {
            return (added.ID.ToString(), null);
        }

        // Existing vault images are matched by MD5 string rather than by bytes; each match applies
        // the remembered answer or prompts the user.
        foreach (Connection item in EngineCurrencyManager.GlobalEngine.GlobalCustomImages)
        {
            if (item.CustomImage.ImageMD5 != image.ImageMD5)
            {
                continue;
            }

            switch (applyToAllDuplicateAction)
            {
                case 0:
                    return (item.ID.ToString(), null);
                case 1:
                    // Choosing to create a new image leaves this match and goes on checking the
                    // remaining vault images, falling through to creation only when none of them
                    // is reused or skipped.
                    break;
                case 2:
                    return (null, null);
                default:
                {
                    Core.ISelectedDuplicateImageResult migrateResult = UIService.ShowMigrateDuplicateCustomImages(
                        GetImage(image.Image), string.IsNullOrEmpty(folder)
                            ? UIResources.lblSystemVault.ToLower()
                            : folder);

                    switch (migrateResult.Result)
                    {
                        case 0:
                        {
                            if (migrateResult.ApplyToAllDuplicates)
                            {
                                applyToAllDuplicateAction = 0;
                            }

                            return (item.ID.ToString(), null);
                        }
                        case 1:
                        {
                            if (migrateResult.ApplyToAllDuplicates)
                            {
                                applyToAllDuplicateAction = 1;
                            }

                            break;
                        }
                        case 2:
                        {
                            if (migrateResult.ApplyToAllDuplicates)
                            {
                                applyToAllDuplicateAction = 2;
                            }

                            return (null, null);
                        }
                        // Any unrecognised prompt result skips the connection without remembering
                        // an answer.
                        default:
                        {
                            return (null, null);
                        }
                    }

                    break;
                }
            }
        }

        // The new vault image copies the bytes and MD5 of the connection's image and is placed in
        // the chosen folder; it gets a fresh GUID, which becomes the connection's CustomImageID.
        var connection = new Connection {ID = Guid.NewGuid(), ConnectionType = ConnectionType.System_CustomImage};
        connection.CustomImage.Image = image.Image;
        connection.CustomImage.ImageMD5 = image.ImageMD5;
        connection.Group = folder;

        return (connection.ID.ToString(), connection);
    }

    /// <summary>
    /// SVG bytes are rasterized at the DPI-scaled 32-pixel size, and other bytes are decoded as a
    /// bitmap. Null input or a decoding failure returns null, and the failure is logged.
    /// </summary>
    private static Image GetImage(byte[] bytes)
    {
        if (bytes == null)
        {
            return null;
        }

        if (ImageManager.IsSvgBytes(bytes))
        {
            return ImageManager.ConvertSvgToImage(bytes, DpiManager.ScaleSize(32));
        }

        try
        {
            using var stream = new MemoryStream(bytes);
            return Image.FromStream(stream);
        }
        catch (Exception ex)
        {
            LogManager.LogDebugErrorWithoutErrorHandling(ex);

            return null;
        }
    }

    /// <summary>
    /// A missing folder gives an empty list, and so does a folder with no .svg files.
    /// </summary>
    private static List<CustomImageSet> LoadCustomSvgImageSets()
    {
        List<CustomImageSet> customImageSets = new();

        if (!Directory.Exists(FileManager.CustomSvgImagePath))
        {
            return customImageSets;
        }

        foreach (string file in Directory.EnumerateFiles(FileManager.CustomSvgImagePath, "*.svg"))
        {
            var customImageSet = new CustomImageSet();

            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(file);

            // A file named only ".svg" has an empty name without extension and is skipped.
            if (string.IsNullOrEmpty(fileNameWithoutExtension))
            {
                continue;
            }

            string svgName = fileNameWithoutExtension;

            // Each set uses the default color, so "Server.svg" becomes "ServerBlue". The MD5 is
            // computed from the bare name "Server", so it does not change with the color.
            customImageSet.ImageName = $"{svgName}{DefaultColorName}";
            customImageSet.ImageMD5 = UnsafeEncryptionManager.CalculateMD5(svgName);
            customImageSet.SvgImagePath = file;

            customImageSets.Add(customImageSet);
        }

        // Sorted by image name with string.CompareTo, which uses the current culture's ordering.
        customImageSets.Sort((x, y) => x.ImageName.CompareTo(y.ImageName));

        return customImageSets;
    }

    private static Image LoadSvgImage(string imageName, int size, string fileName, Dictionary<string, Image> cache)
    {
        // colorDefinition is null when the name contains no color name, and that null is passed on
        // to GetSvgImage.
        CustomImageColorDefinition colorDefinition = definitions.FirstOrDefault(def => imageName.Contains(def.Name));

        return colorDefinition is ThemedCustomImageColorDefinition themedColorDefinition
            ? GetThemedSvgImage(themedColorDefinition, imageName, size, fileName, cache)
            : GetSvgImage(colorDefinition, imageName, size, fileName, cache);
    }

    /// <summary>
    /// Kept only as a wrapper; it gives exactly what GetCustomSvgName gives.
    /// </summary>
    [Obsolete]
    public static string ExtractName(string imageName)
    {
        return GetCustomSvgName(imageName);
    }

    /// <summary>
    /// Pairs a color name, its six-digit hex form and NSColor value with the palette type used for
    /// images in that color.
    /// </summary>
    public class CustomImageColorDefinition
    {
        public CustomImageColorDefinition(string name, string colorHex, NSColor color, ImagePaletteType imagePaletteType)
        {
            Name = name;
            ColorHex = colorHex;
            Color = color;
            ImagePaletteType = imagePaletteType;
        }

        public NSColor Color { get; set; }

        public ImagePaletteType ImagePaletteType { get; private set; }

        public string ColorHex { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// The base Color and ColorHex hold the light-theme value, while DarkColor and DarkColorHex
    /// hold the dark one. The palette type is always CustomImageTheme.
    /// </summary>
    public class ThemedCustomImageColorDefinition : CustomImageColorDefinition
    {
        public ThemedCustomImageColorDefinition(string name, string lightColorHex, NSColor lightColor,
            string darkColorHex, NSColor darkColor) : base(name, lightColorHex, lightColor,
            ImagePaletteType.CustomImageTheme)
        {
            DarkColor = darkColor;
            DarkColorHex = darkColorHex;
        }

        public NSColor DarkColor { get; set; }
        public string DarkColorHex { get; set; }
    }
}
