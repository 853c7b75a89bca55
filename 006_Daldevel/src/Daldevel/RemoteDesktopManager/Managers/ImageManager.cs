using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Daldevel.Core;
using Daldevel.Core.Graphics;
using Daldevel.Drawing;
using Daldevel.Images;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Shared.Dashboard;
using Daldevel.RemoteDesktopManager.Business.VPNTypeDescriptors;
using Daldevel.RemoteDesktopManager.Services;
using Daldevel.Resources;
using Daldevel.Utils;
using ImageList = Daldevel.Core.Graphics.ImageList;

using AppKit;
using CoreGraphics;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Provides global methods and properties for the management of an application's images.
    /// </summary>
    public static class ImageManager
    {
        #region Constants
        /// <summary>
        /// Fixed positions in SmallImageList and LargeImageList. They hold only because
        /// LoadConnectionImages adds the group, running, not-found and group-root images first,
        /// each followed by its selected copy. Change the constants and that order together.
        /// </summary>
        public const int GroupImageIndex = 0;
        public const int GroupRootImageIndex = 6;
        public const int NotFoundImageIndex = 4;
        public const int RunningImageIndex = 2;
        public const int SelectedGroupImageIndex = 1;
        public const int SelectedGroupRootImageIndex = 7;
        public const int SelectedNotFoundImageIndex = 5;
        public const int SelectedRunningImageIndex = 3;
        #endregion

        #region Constructors
        /// <summary>
        /// The lists start empty. They get entries only through LoadConnectionImages,
        /// GetAddOnImageIndex and GetShellImageIndex.
        /// </summary>
        static ImageManager()
        {
            GroupSmall = ImageResources.GroupFolderSmall;
            GroupLarge = ImageResources.GroupFolderLarge;

            LargeImageList = new ImageList();
            SmallImageList = new ImageList();

            ShellLargeImageList = new ImageList();
            ShellSmallImageList = new ImageList();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the application's large application's image.
        /// </summary>
        public static Image ApplicationLarge => ApplicationManager.Descriptor.ApplicationLarge;

        /// <summary>
        /// Gets the application's small application's image.
        /// </summary>
        public static Image ApplicationSmall => ApplicationManager.Descriptor.ApplicationSmall;

        /// <summary>
        /// Gets the application's large application's image for the dashboard.
        /// </summary>
        public static Image DashboardApplicationLarge => ApplicationManager.Descriptor.DashboardApplicationLarge;

        /// <summary>
        /// Gets the large Group's image.
        /// </summary>
        public static Image GroupLarge { get; private set; }

        /// <summary>
        /// Gets the small Group's image.
        /// </summary>
        public static Image GroupSmall { get; private set; }

        /// <summary>
        /// Gets the application's image list used for large images.
        /// </summary>
        public static ImageList LargeImageList { get; private set; }

        /// <summary>
        /// Gets the application's shell image list used for large images.
        /// </summary>
        public static ImageList ShellLargeImageList { get; private set; }

        /// <summary>
        /// Gets the application's shell image list used for small images.
        /// </summary>
        public static ImageList ShellSmallImageList { get; private set; }

        /// <summary>
        /// Gets the application's image list used for small images.
        /// </summary>
        public static ImageList SmallImageList { get; private set; }
        #endregion

        #region Methods

        /// <summary>
        /// DefaultBoolean.Default defers to the data source's default value. Otherwise only True
        /// allows custom images.
        /// </summary>
        public static bool AllowCustomImage(ConnectionEngine engine)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            if (engine.DataSource.AllowCustomImage == DefaultBoolean.Default)
            {
                return engine.DataSource.AllowCustomImageDefaultValue;
            }
            
            return engine.DataSource.AllowCustomImage == DefaultBoolean.True;
        }

        /// <summary>
        /// Gets the ImageList's index of the specified AddOn image.
        /// </summary>
        /// <param name="connectionSubType">The connection subtype.</param>
        /// <param name="selected">true if the image's state is selected, otherwise false.</param>
        /// <returns>If success, the index of the specified image, otherwise the index of no image.</returns>
        public static int GetAddOnImageIndex(string connectionSubType, bool selected)
        {
            // A null or empty subtype maps to the not-found entry without touching the cache.
            if (string.IsNullOrEmpty(connectionSubType))
            {
                return selected ? SelectedNotFoundImageIndex : NotFoundImageIndex;
            }

            // One lock covers the key lookup, the cache append and both image-list appends, so the
            // returned index is the position the new images get in both lists.
            lock (imageCacheLock)
            {
                // Key format: subtype "abc" requested as selected gives "ADDON-ABC-SELECTED".
                string key = ConnectionType.AddOn + "-" + connectionSubType;
                if (selected)
                    key += "-selected";
                key = key.ToUpper();

                if (cachedImageKeys.ContainsKey(key))
                    return cachedImageKeys[key];

                // A subtype that does not parse as a Guid is looked up as Guid.Empty.
                var addOnInfo = AddOnManager.GetAddOnInfo(CreateGuid(connectionSubType));

                // A miss is not cached, so the next call looks the add-on up again.
                if (addOnInfo == null || addOnInfo.SvgName == null)
                {
                    return selected ? SelectedNotFoundImageIndex : NotFoundImageIndex;
                }

                Image image = ImageResources.GetSvgLargeImage(addOnInfo.SvgName, addOnInfo.ImagePaletteType, ImageEffect.None);
                Image smallImage = ImageResources.GetSvgSmallImage(addOnInfo.SvgName, addOnInfo.ImagePaletteType, ImageEffect.None);

                // Only the requested state is cached here. The other state gets its own entry on
                // its own first request. The selected variant uses Copy() results, as
                // AddImageInCache does for its selected entries.
                if (selected)
                {
                    image = image.Copy();
                    smallImage = smallImage.Copy();
                }

                // addSelected is left false because the key already carries the selected suffix.
                // The two Images.Add calls that follow keep the image lists as long as the cache
                // lists.
                AddImageInCache(smallImage, image, key);
                SmallImageList.Images.Add(smallImage, selected ? tintWhite : null);
                LargeImageList.Images.Add(image, selected ? tintWhite : null);

                return cachedImageKeys[key];
            }
        }

        /// <summary>
        /// Converts an SVG format to an AppKit image.
        /// </summary>
        /// <param name="svgImageRaw">Svg content array.</param>
        /// <param name="size">Size of the converted image.</param>
        /// <returns>The converted image.</returns>
        public static Image ConvertSvgToImage(byte[] svgImageRaw, int size)
        {
            // svgImageRaw must not be null. Encoding.GetString throws ArgumentNullException before
            // the empty check in the string overload is reached.
            return ConvertSvgToImage(Encoding.UTF8.GetString(svgImageRaw), size);
        }
        
        /// <summary>
        /// Converts an SVG format to an AppKit image.
        /// </summary>
        /// <param name="svgImageRaw">Svg content string.</param>
        /// <param name="size">Size of the converted image.</param>
        /// <returns>The converted image.</returns>
        public static Image ConvertSvgToImage(string svgImageRaw, int size)
        {
            if (string.IsNullOrEmpty(svgImageRaw))
            {
                return null;
            }
            
            // A fresh Guid names each conversion, so no two conversions share a name, even for
            // identical SVG text.
            return ImageResources.SvgConverterService.Convert(svgImageRaw, Guid.NewGuid().ToString(), size);
        }

        public static (Color, Color) GetColorFromImageName(string imageName)
        {
            if (string.IsNullOrEmpty(imageName))
            {
                // No name means no colours. Callers treat a null primary colour as having no
                // coloured image.
                return (null, null);
            }

            // Removes every "[" and "]", not only the outer pair, before
            // CustomImageManager.ExtractColor sees the name.
            imageName = imageName.Replace("[", string.Empty).Replace("]", string.Empty);

            return CustomImageManager.ExtractColor(imageName);
        }

        public static Image GetDashboardWidgetLargeImage(DashboardWidget widget, string defaultSvgName, int? deviceDpi = null)
        {
            if (widget == null)
            {
                return null;
            }
            if (!string.IsNullOrEmpty(widget.SvgName))
            {
                if (IsDefaultColoredImage(widget.SvgName))
                {
                    (Color, Color) colors = GetColorFromImageName(widget.SvgName);
                    Color primaryColor = colors.Item1;

                    if (primaryColor == null)
                    {
                        return null;
                    }
                    
                    Image imageLarge = ImageResources.GetSvgLargeImage(defaultSvgName, primaryColor, ImageEffect.None, deviceDpi);
                    if (imageLarge != null)
                    {
                        return imageLarge;
                    }
                }
                else
                {
                    Image imageLarge = CustomImageManager.LoadCustomLargeImage(widget.SvgName);
                    if (imageLarge != null)
                    {
                        return imageLarge;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the Default ImageList's color image for the specified connection.
        /// </summary>
        /// <param name="engine">The connection engine.</param>
        /// <param name="connection">The connection.</param>
        /// <param name="imageType">SIze of the image.</param>
        /// <returns>If success, the Default ImageList's color image index of the specified connection, otherwise the index of the missing connection error image.</returns>
        public static Image GetDefaultColoredImage(ConnectionEngine engine, Connection connection, ImageSizeType imageType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            // connection is not null-checked here. GetDefaultSvgName returns null for a null
            // connection, and that returns below before connection is used.
            var svgName = GetDefaultSvgName(engine, connection);

            if (string.IsNullOrEmpty(svgName))
            {
                return null;
            }
            
            (Color, Color) colors = GetColorFromImageName(connection.ImageName);
            Color primaryColor = colors.Item1;
            Color effectColor = colors.Item2;

            if (primaryColor == null)
            {
                return null;
            }
            
            // Without an effect colour, the SVG is only tinted with the primary colour. With one,
            // a themed image is composed from the SVG rendered in each colour, at 16 px for Small
            // and 32 px otherwise.
            if (effectColor == null)
            {
                if (imageType == ImageSizeType.Small)
                    return ImageResources.GetSvgSmallImage(svgName, primaryColor);
                return ImageResources.GetSvgLargeImage(svgName, primaryColor);
            }
            
            return CustomImageManager.GetThemedSvgImage(connection.ImageName,
                                                        ImageResources.GetSvgRaw(svgName, primaryColor),
                                                        ImageResources.GetSvgRaw(svgName, effectColor),
                                                        imageType == ImageSizeType.Small ? 16 : 32
                                                       );
        }

        public static Image GetDefaultImage(ConnectionEngine engine, Connection connection, ImageSizeType imageType)
        {
            // The palette comes from the connection's custom image name if it yields one, else
            // from its type. Size is 16 px for Small and 32 px otherwise.
            ImagePaletteType paletteType = GetImagePaletteType(connection);

            var svgName = GetDefaultSvgName(engine, connection);

            if (string.IsNullOrEmpty(svgName))
            {
                return null;
            }

            return ImageResources.GetSvgImage(svgName, paletteType, imageType == ImageSizeType.Small ? 16 : 32);
        }

        /// <summary>
        /// Gets the Default LargeImageList's image for the specified connection.
        /// </summary>
        /// <param name="connectionType">The connection's type.</param>
        /// <param name="connectionSubType">The connection's subtype.</param>
        /// <returns>If success, the Default LargeImageList's image index of the specified connection, otherwise the index of the missing connection error image.</returns>
        public static Image GetDefaultLargeImage(ContactConnectionType connectionType, string connectionSubType)
        {
            ContactTypeDescriptor descriptor = ContactTypeManager.Find(connectionType, connectionSubType);
            if (descriptor == null)
                return ImageResources.ContactDefaultLarge;

            return descriptor.GetLargeImage(connectionSubType);
        }

        /// <summary>
        /// Gets the Default LargeImageList's image for the specified connection.
        /// </summary>
        /// <param name="engine">The connection engine.</param>
        /// <param name="connectionType">The connection's type.</param>
        /// <param name="connectionSubType">The connection's subtype.</param>
        /// <returns>If success, the Default LargeImageList's image index of the specified connection, otherwise the index of the missing connection error image.</returns>
        public static Image GetDefaultLargeImage(ConnectionEngine engine, DataEntryConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            var descriptor = DataEntryConnectionTypeManager.Find(engine, connectionType, connectionSubType);
            if (descriptor == null)
                return ImageResources.DataEntryAccountLarge;
            return descriptor.GetLargeImage(connectionSubType);
        }

        /// <summary>
        /// Gets the Default LargeImageList's image for the specified connection.
        /// </summary>
        /// <param name="engine">The connection engine.</param>
        /// <param name="connectionType">The connection's type.</param>
        /// <param name="connectionSubType">The connection's subtype.</param>
        /// <returns>If success, the Default LargeImageList's image index of the specified connection, otherwise the index of the missing connection error image.</returns>
        public static Image GetDefaultLargeImage(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            // Groups always use GroupLarge, with no descriptor lookup.
            switch (connectionType)
            {
                case ConnectionType.Group:
                {
                    return GroupLarge;
                }
            }


            ConnectionTypeDescriptor descriptor = ConnectionTypeManager.Find(engine, connectionType, connectionSubType);
            if (descriptor == null)
            {
                // An add-on without its own descriptor takes its icon from the add-on info. An
                // unknown or unparsable add-on ID gives the missing-add-on image.
                if (connectionType == ConnectionType.AddOn)
                {
                    var addOnInfo = AddOnManager.GetAddOnInfo(CreateGuid(connectionSubType));

                    if (addOnInfo?.SvgName != null)
                    {
                        return ImageResources.GetSvgLargeImage(addOnInfo.SvgName, addOnInfo.ImagePaletteType);
                    }

                    return ImageResources.StatusAddOnMissingLarge;
                }
                
                if (connectionType == ConnectionType.Template)
                {
                    return ImageResources.RibbonTemplateGroupLarge;
                }
                return ImageResources.DashboardSessionLarge;
            }

            return descriptor.GetLargeImage(connectionSubType);
        }

        /// <summary>
        /// Gets the Default LargeImageList's image for the specified connection.
        /// </summary>
        /// <param name="engine">The connection engine.</param>
        /// <param name="connectionType">The connection's type.</param>
        /// <param name="connectionSubType">The connection's subtype.</param>
        /// <returns>If success, the Default LargeImageList's image index of the specified connection, otherwise the index of the missing connection error image.</returns>
        public static Image GetDefaultLargeImage(ConnectionEngine engine, SessionToolConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            var descriptor = SessionToolTypeManager.Find(engine, connectionType, connectionSubType);
            if (descriptor == null)
                return ImageResources.MacroScriptSessionToolLarge;
            return descriptor.GetLargeImage(connectionSubType);
        }

        /// <summary>
        /// Gets the Default LargeImageList's image for the specified DataEntry Connection.
        /// </summary>
        /// <param name="engine">The connection engine.</param>
        /// <param name="dataEntryConnection">The dataEntryConnection.</param>
        /// <returns>If success, the Default LargeImageList's image index of the specified connection, otherwise the index of the missing connection error image.</returns>
        public static Image GetDefaultLargeImage(ConnectionEngine engine, DataEntryConnection dataEntryConnection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            // No types and several types both fall back to the General type image with no subtype.
            if (dataEntryConnection == null || dataEntryConnection.ConnectionTypes.Count == 0)
            {
                return GetDefaultLargeImage(engine, DataEntryConnectionType.General, string.Empty);
            }

            if (dataEntryConnection.ConnectionTypes.Count > 1)
            {
                return GetDefaultLargeImage(engine, DataEntryConnectionType.General, string.Empty);
            }


            var descriptor = DataEntryConnectionTypeManager.Find(engine, dataEntryConnection.ConnectionTypes[0].DataEntryConnectionType, dataEntryConnection.ConnectionTypes[0].SubConnectionType);
            if (descriptor == null)
                return ImageResources.DataEntryAccountLarge;
            return descriptor.DefaultLargeImage;
        }

        /// <summary>
        /// Gets the Default LargeImageList's image for the specified connection.
        /// </summary>
        /// <param name="engine">The connection connection engine.</param>
        /// <param name="connectionType">The connection's type.</param>
        /// <param name="connectionSubType">The connection's subtype.</param>
        /// <returns>If success, the Default LargeImageList's image index of the specified connection, otherwise the index of the missing connection error image.</returns>
        public static Image GetDefaultLargeImage(ConnectionEngine engine, CredentialResolverConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            var descriptor = CredentialTypeManager.Find(engine, connectionType, connectionSubType);
            if (descriptor == null)
                return ImageResources.CredentialDefaultLarge;
            return descriptor.GetLargeImage(connectionSubType);
        }

        /// <summary>
        /// Gets the Default LargeImageList's image for the specified connection.
        /// </summary>
        /// <param name="engine">The connection engine.</param>
        /// <param name="connectionType">The connection's type.</param>
        /// <param name="connectionSubType">The connection's subtype.</param>
        /// <returns>If success, the Default LargeImageList's image index of the specified connection, otherwise the index of the missing connection error image.</returns>
        public static Image GetDefaultLargeImage(ConnectionEngine engine, DocumentConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            var descriptor = DocumentTypeManager.Find(engine, connectionType, connectionSubType);
            if (descriptor == null)
                return ImageResources.DocumentDefaultLarge;
            return descriptor.GetLargeImage(connectionSubType);
        }

        /// <summary>
        /// Gets the Default LargeImageList's image for the specified connection.
        /// </summary>
        /// <param name="connectionType">The connection's type.</param>
        /// <param name="connectionSubType">The connection's subtype.</param>
        /// <returns>If success, the Default LargeImageList's image index of the specified connection, otherwise the index of the missing connection error image.</returns>
        public static Image GetDefaultLargeImage(GroupConnectionType connectionType, string connectionSubType)
        {
            GroupConnectionTypeDescriptor descriptor = GroupConnectionTypeManager.Find(connectionType, connectionSubType);
            if (descriptor == null)
                return GroupLarge;
            return descriptor.GetLargeImage(connectionSubType);
        }

        /// <summary>
        /// Gets the Default LargeImageList's image for the specified connection.
        /// </summary>
        /// <param name="engine">The connection connection engine.</param>
        /// <param name="connectionType">The connection's type.</param>
        /// <param name="connectionSubType">The connection's subtype.</param>
        /// <param name="anyIdentityTemplateId">The connection's anyIdentityTemplateId. Note: Use empty string for any and null to disable custom image resolution.</param>
        /// <returns>If success, the Default LargeImageList's image index of the specified connection, otherwise the index of the missing connection error image.</returns>
        public static Image GetDefaultLargeImage(ConnectionEngine engine, PamConnectionType connectionType, string connectionSubType, string anyIdentityTemplateId, bool isPamProvider)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            // isPamProvider picks the manager. A missing descriptor gives the generic "PAM" SVG in
            // the SessionDark palette.
            IConnectionTypeDescriptor descriptor = !isPamProvider ? 
                PamTypeManager.Find(engine, connectionType, connectionSubType, anyIdentityTemplateId) 
                : PamProviderTypeManager.Find(engine, connectionType, connectionSubType, anyIdentityTemplateId);

            if (descriptor == null)
                return ImageResources.GetSvgLargeImage("PAM", ImagePaletteType.SessionDark);

            // The descriptor is asked by the PAM type's name, not by connectionSubType.
            return descriptor.GetLargeImage(connectionType.ToString());
        }

        public static Image GetDefaultLargeImage(ConnectionEngine engine, SyncConnectionType connectionType, string connectionSubType, bool checkHdpi = true)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            var descriptor = SyncTypeManager.Find(engine, connectionType, connectionSubType);
            if (descriptor == null)
                return ImageResources.SyncSyncLarge;
            return descriptor.GetLargeImage(connectionSubType);
        }

        /// <summary>
        /// Gets the Default LargeImageList's image for the specified connection.
        /// </summary>
        /// <param name="engine">The connection connection engine.</param>
        /// <param name="connectionType">The connection's type.</param>
        /// <param name="connectionSubType">The connection's subtype.</param>
        /// <returns>If success, the Default LargeImageList's image index of the specified connection, otherwise the index of the missing connection error image.</returns>
        public static Image GetDefaultLargeImage(ConnectionEngine engine, VPNApplication connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            var descriptor = Kernel.VPNService.Find(engine, connectionType, connectionSubType);
            if (descriptor == null)
                return ImageResources.VPNCustomLarge;
            return descriptor.DefaultLargeImage;
        }

        /// <summary>
        /// Gets the Default SmallImageList's image for the specified connection.
        /// </summary>
        /// <param name="engine">Connection engine.</param>
        /// <param name="connectionType">The connection's type.</param>
        /// <param name="connectionSubType">The connection's subtype.</param>
        /// <returns>If success, the Default SmallImageList's image index of the specified connection, otherwise the index of the missing connection error image.</returns>
        public static Image GetDefaultSmallImage(ConnectionEngine engine, VPNApplication connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            var descriptor = Kernel.VPNService.Find(engine, connectionType, connectionSubType);
            if (descriptor == null)
                return ImageResources.VPNCustomSmall;
            return descriptor.DefaultSmallImage;
        }

        public static Image GetDefaultSmallImage(ContactConnectionType connectionType, string connectionSubType)
        {
            var descriptor = ContactTypeManager.Find(connectionType, connectionSubType);
            if (descriptor == null)
                return ImageResources.ContactDefaultSmall;
            return descriptor.GetSmallImage(connectionSubType);
        }

        /// <summary>
        /// Gets the Default SmallImageList's image for the specified connection.
        /// </summary>
        /// <param name="engine">The connection engine.</param>
        /// <param name="connectionType">The connection's type.</param>
        /// <param name="connectionSubType">The connection's subtype.</param>
        /// <returns>If success, the Default SmallImageList's image index of the specified connection, otherwise the index of the missing connection error image.</returns>
        public static Image GetDefaultSmallImage(ConnectionEngine engine, DocumentConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            var descriptor = DocumentTypeManager.Find(engine, connectionType, connectionSubType);
            if (descriptor == null)
                return ImageResources.DocumentDefaultSmall;
            return descriptor.GetSmallImage(connectionSubType);
        }

        /// <summary>
        /// Gets the Default SmallImageList's image for the specified connection.
        /// </summary>
        /// <param name="connectionType">The connection's type.</param>
        /// <param name="connectionSubType">The connection's subtype.</param>
        /// <returns>If success, the Default SmallImageList's image index of the specified connection, otherwise the index of the missing connection error image.</returns>
        public static Image GetDefaultSmallImage(GroupConnectionType connectionType, string connectionSubType)
        {
            GroupConnectionTypeDescriptor descriptor = GroupConnectionTypeManager.Find(connectionType, connectionSubType);
            if (descriptor == null)
                return GroupSmall;
            return descriptor.GetSmallImage(connectionSubType);
        }

        /// <summary>
        /// Gets the Default SmallImageList's image for the specified connection.
        /// </summary>
        /// <param name="engine">The connection connection engine.</param>
        /// <param name="connectionType">The connection's type.</param>
        /// <param name="connectionSubType">The connection's subtype.</param>
        /// <param name="anyIdentityTemplateId">The connection's anyIdentityTemplateId. Note: Use empty string for any and null to disable custom image resolution.</param>
        /// <returns>If success, the Default SmallImageList's image index of the specified connection, otherwise the index of the missing connection error image.</returns>
        public static Image GetDefaultSmallImage(ConnectionEngine engine, PamConnectionType connectionType, string connectionSubType, string anyIdentityTemplateId,
            int? deviceDpi, bool isPamProvider)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            IConnectionTypeDescriptor descriptor = !isPamProvider ?
                PamTypeManager.Find(engine, connectionType, connectionSubType, anyIdentityTemplateId) 
                : PamProviderTypeManager.Find(engine, connectionType, connectionSubType, anyIdentityTemplateId);
            
            if (descriptor == null)
                return ImageResources.GetSvgSmallImage("PAM", ImagePaletteType.SessionDark);

            return descriptor.GetSmallImage(connectionType.ToString());
        }

        /// <summary>
        /// Gets the Default SmallImageList's image for the specified connection.
        /// </summary>
        /// <param name="engine">The connection connection engine.</param>
        /// <param name="connectionType">The connection's type.</param>
        /// <param name="connectionSubType">The connection's subtype.</param>
        /// <returns>If success, the Default SmallImageList's image index of the specified connection, otherwise the index of the missing connection error image.</returns>
        public static Image GetDefaultSmallImage(ConnectionEngine engine, SyncConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            var descriptor = SyncTypeManager.Find(engine, connectionType, connectionSubType);
            if (descriptor == null)
                return ImageResources.SyncSyncSmall;
            return descriptor.GetSmallImage(connectionSubType);
        }

        /// <summary>
        /// Gets the Default SmallImageList's image for the specified connection.
        /// </summary>
        /// <param name="engine">The connection engine.</param>
        /// <param name="connectionType">The DataEntry Connection's type.</param>
        /// <param name="connectionSubType">The connection's subtype.</param>
        /// <returns>If success, the Default SmallImageList's image index of the specified connection, otherwise the index of the missing connection error image.</returns>
        public static Image GetDefaultSmallImage(ConnectionEngine engine, DataEntryConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            var descriptor = DataEntryConnectionTypeManager.Find(engine, connectionType, connectionSubType);
            if (descriptor == null)
                return ImageResources.DataEntryAccountSmall;
            return descriptor.GetSmallImage(connectionSubType);
        }

        /// <summary>
        /// Gets the Default SmallImageList's image for the specified DataEntry connection.
        /// </summary>
        /// <param name="engine">The connection engine.</param>
        /// <param name="dataEntryConnection">The DataEntry Connection.</param>
        /// <returns>If success, the Default SmallImageList's image index of the specified connection, otherwise the index of the missing connection error image.</returns>
        public static Image GetDefaultSmallImage(ConnectionEngine engine, DataEntryConnection dataEntryConnection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
			if (dataEntryConnection == null || dataEntryConnection.ConnectionTypes.Count == 0)
			{
                return GetDefaultSmallImage(engine, DataEntryConnectionType.General, string.Empty);
			}
            if (dataEntryConnection.ConnectionTypes.Count > 1)
            {
                return GetDefaultSmallImage(engine, DataEntryConnectionType.General, string.Empty);
            }

            var descriptor = DataEntryConnectionTypeManager.Find(engine, dataEntryConnection.ConnectionTypes[0].DataEntryConnectionType, dataEntryConnection.ConnectionTypes[0].SubConnectionType);
            if (descriptor == null)
                return ImageResources.DataEntryAccountSmall;
            return descriptor.DefaultSmallImage;
        }

        /// <summary>
        /// Gets the Default SmallImageList's image for the specified connection.
        /// </summary>
        /// <param name="engine">The connection connection engine.</param>
        /// <param name="connectionType">The connection's type.</param>
        /// <param name="connectionSubType">The connection's subtype.</param>
        /// <returns>If success, the Default SmallImageList's image index of the specified connection, otherwise the index of the missing connection error image.</returns>
        public static Image GetDefaultSmallImage(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            switch (connectionType)
            {
                case ConnectionType.Group:
                {
                    return GroupSmall;
                }
            }

            ConnectionTypeDescriptor descriptor = ConnectionTypeManager.Find(engine, connectionType, connectionSubType);
            if (descriptor == null)
            {
                // An add-on without its own descriptor takes its icon from the add-on info. An
                // unknown or unparsable add-on ID gives the missing-add-on image.
                if (connectionType == ConnectionType.AddOn)
                {
                    var addOnInfo = AddOnManager.GetAddOnInfo(CreateGuid(connectionSubType));

                    if (addOnInfo?.SvgName != null)
                    {
                        return ImageResources.GetSvgSmallImage(addOnInfo.SvgName, addOnInfo.ImagePaletteType);
                    }
                    return ImageResources.StatusAddOnMissingSmall;
                }
                if (connectionType == ConnectionType.Template)
                {
                    return ImageResources.RibbonTemplateGroupSmall;
                }
                return ImageResources.DashboardSessionSmall;
            }

            return descriptor.GetSmallImage(connectionSubType);
        }

        /// <summary>
        /// Gets the Default SmallImageList's image for the specified connection.
        /// </summary>
        /// <param name="engine">The connection engine.</param>
        /// <param name="connectionType">The connection's type.</param>
        /// <param name="connectionSubType">The connection's subtype.</param>
        /// <returns>If success, the Default SmallImageList's image index of the specified connection, otherwise the index of the missing connection error image.</returns>
        public static Image GetDefaultSmallImage(ConnectionEngine engine, SessionToolConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            var descriptor = SessionToolTypeManager.Find(engine, connectionType, connectionSubType);
            if (descriptor == null)
                return ImageResources.MacroScriptSessionToolSmall;
            return descriptor.GetSmallImage(connectionSubType);
        }

        /// <summary>
        /// Gets the Default SmallImageList's image for the specified connection.
        /// </summary>
        /// <param name="connectionType">The connection's type.</param>
        /// <param name="connectionSubType">The connection's subtype.</param>
        /// <returns>If success, the Default SmallImageList's image index of the specified connection, otherwise the index of the missing connection error image.</returns>
        public static Image GetDefaultSmallImage(ConnectionEngine engine, CredentialResolverConnectionType connectionType,
            string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            var descriptor = CredentialTypeManager.Find(engine, connectionType, connectionSubType);
            if (descriptor == null)
                return ImageResources.CredentialDefaultSmall;
            return descriptor.GetSmallImage(connectionSubType);
        }

        public static string GetDefaultSvgName(ConnectionEngine engine, VPNApplication connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            var descriptor = VPNManager.Find(engine, connectionType, connectionSubType);
            if (descriptor == null)
                return "VPN";

            return descriptor.GetSvgName(connectionSubType);
        }

        public static string GetDefaultSvgName(ConnectionEngine engine, SyncConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            var descriptor = SyncTypeManager.Find(engine, connectionType, connectionSubType);
            if (descriptor == null)
                return SvgNames.Sync;

            return descriptor.GetSvgName(connectionSubType);
        }

        public static string GetDefaultSvgName(ConnectionEngine engine, ContactConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
        
            var descriptor = ContactTypeManager.Find(connectionType, connectionSubType);
            if (descriptor == null)
                return "Contact";
        
            return descriptor.GetSvgName(connectionSubType);
        }

        public static string GetDefaultSvgName(ConnectionEngine engine, DocumentConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            var descriptor = DocumentTypeManager.Find(engine, connectionType, connectionSubType);
            if (descriptor == null)
                return "Document";

            return descriptor.GetSvgName(connectionSubType);
        }

        public static string GetDefaultSvgName(ConnectionEngine engine, GroupConnectionType connectionType, string connectionSubType)
        {
            GroupConnectionTypeDescriptor descriptor = GroupConnectionTypeManager.Find(connectionType, connectionSubType);
            if (descriptor == null)
                return "Folder";

            return descriptor.GetSvgName(connectionSubType);
        }

        public static string GetDefaultSvgName(ConnectionEngine engine, PamConnectionType connectionType, string connectionSubType, string anyIdentityTemplateId, bool isPamProvider)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            IConnectionTypeDescriptor descriptor = !isPamProvider ? 
                PamTypeManager.Find(engine, connectionType, connectionSubType, anyIdentityTemplateId) 
                : PamProviderTypeManager.Find(engine, connectionType, connectionSubType, anyIdentityTemplateId);
            
            if (descriptor == null)
                return "PAM";

            // A PAM provider descriptor is asked by the PAM type's name, a PAM descriptor by the
            // subtype.
            return descriptor.GetSvgName(isPamProvider ? connectionType.ToString() : connectionSubType);
        }

        /// <summary>
        /// Gets the Default Svg Name for the specified connection.
        /// </summary>
        /// <param name="engine">The connection engine.</param>
        /// <param name="connectionType">The connection's type.</param>
        /// <param name="connectionSubType">The connection's subtype.</param>
        /// <returns>If success, the Default Svg Name of the specified connection, otherwise the index of the missing connection error Svg Name.</returns>
        public static string GetDefaultSvgName(ConnectionEngine engine, DataEntryConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            var descriptor = DataEntryConnectionTypeManager.Find(engine, connectionType, connectionSubType);

            if (descriptor == null)
                return SvgNames.DataEntry;

            return descriptor.GetSvgName(connectionSubType);
        }

        /// <summary>
        /// Gets the Default Svg Name for the specified DataEntryConnection.
        /// </summary>
        /// <param name="engine">The connection engine.</param>
        /// <param name="dataEntryConnection">The Data Entry Connection.</param>
        /// <returns>If success, the Default Svg Name of the specified connection, otherwise the index of the missing connection error Svg Name.</returns>
        public static string GetDefaultSvgName(ConnectionEngine engine, DataEntryConnection dataEntryConnection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            if(dataEntryConnection == null || dataEntryConnection.ConnectionTypes.Count == 0)
			{
                return GetDefaultSvgName(engine, DataEntryConnectionType.General, string.Empty);
			}
                // With several types, the first one decides the name.
                var descriptor = DataEntryConnectionTypeManager.Find(engine, dataEntryConnection.ConnectionTypes[0].DataEntryConnectionType, dataEntryConnection.ConnectionTypes[0].SubConnectionType);
            if (descriptor == null)
            {
                return SvgNames.DataEntry;
            }
            return descriptor.SvgName;
        }

        /// <summary>
        /// Gets the Default Svg Name for the specified connection.
        /// </summary>
        /// <param name="engine">The connection engine.</param>
        /// <param name="connectionType">The connection's type.</param>
        /// <param name="connectionSubType">The connection's subtype.</param>
        /// <returns>If success, the Default Svg Name of the specified connection, otherwise the index of the missing connection error Svg Name.</returns>
        public static string GetDefaultSvgName(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            switch (connectionType)
            {
                case ConnectionType.Group:
                {
                    return "Folder";
                }
            }


            ConnectionTypeDescriptor descriptor = ConnectionTypeManager.Find(engine, connectionType, connectionSubType);
            if (descriptor == null)
            {
                if (connectionType == ConnectionType.AddOn)
                {
                    var addOnInfo = AddOnManager.GetAddOnInfo(CreateGuid(connectionSubType));

                    if (addOnInfo?.SvgName != null)
                    {
                        return addOnInfo.SvgName;
                    }
                    return "Information";
                }
                if (connectionType == ConnectionType.Template)
                {
                    return "TemplateGroup";
                }
                return "Session";
            }

            return descriptor.GetSvgName(connectionSubType);
        }

        public static string GetDefaultSvgName(ConnectionEngine engine, SessionToolConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            var descriptor = SessionToolTypeManager.Find(engine, connectionType, connectionSubType);
            if (descriptor == null)
                return "SessionTool";

            return descriptor.GetSvgName(connectionSubType);
        }

        public static string GetDefaultSvgName(ConnectionEngine engine, CredentialResolverConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            var descriptor = CredentialTypeManager.Find(engine, connectionType, connectionSubType);
            if (descriptor == null)
                return "Credentials";

            return descriptor.GetSvgName(connectionSubType);
        }

        /// <summary>
        /// connectionMasterSubType picks the type-specific enum for each listed category. PAM,
        /// PAMProvider and all other types use the generic overload with connectionSubType only.
        /// </summary>
        public static string GetDefaultSvgName(ConnectionEngine engine, ConnectionType connectionType, string connectionSubType, string connectionMasterSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            switch (connectionType)
            {
                case ConnectionType.Contact:
                    return GetDefaultSvgName(engine, connectionMasterSubType.ToContactConnectionType(), connectionSubType);
                case ConnectionType.Credential:
                    return GetDefaultSvgName(engine, connectionMasterSubType.ToCredentialResolverConnectionType(), connectionSubType);
                case ConnectionType.VPN:
                    return GetDefaultSvgName(engine, connectionMasterSubType.ToVPNApplication(), connectionSubType);
                case ConnectionType.Document:
                    return GetDefaultSvgName(engine, connectionMasterSubType.ToDocumentConnectionType(), connectionSubType);
                case ConnectionType.Group:
                    return GetDefaultSvgName(engine, connectionMasterSubType.ToGroupConnectionType(), connectionSubType);
                case ConnectionType.Sync:
                    return GetDefaultSvgName(engine, connectionMasterSubType.ToSyncConnectionType(), connectionSubType);
                case ConnectionType.SessionTool:
                    return GetDefaultSvgName(engine, connectionMasterSubType.ToSessionToolConnectionType(), connectionSubType);
                case ConnectionType.DataEntry:
                    return GetDefaultSvgName(engine, connectionMasterSubType.ToDataEntryConnectionType(), connectionSubType);
                case ConnectionType.PAM:
                    return GetDefaultSvgName(engine, ConnectionType.PAM, connectionSubType);
                case ConnectionType.PAMProvider:
                    return GetDefaultSvgName(engine, ConnectionType.PAMProvider, connectionSubType);
                default:
                    return GetDefaultSvgName(engine, connectionType, connectionSubType);
            }
        }

        /// <summary>
        /// A null connection gives null. Each category reads type and subtype from its own detail
        /// object.
        /// </summary>
        public static string GetDefaultSvgName(ConnectionEngine engine, Connection connection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            if(connection == null)
                return null;
            switch (connection.ConnectionType)
            {
                case ConnectionType.Contact:
                    return GetDefaultSvgName(engine, connection.MetaInformation.ContactType, connection.MetaInformation.ConnectionSubType);
                case ConnectionType.Credential:
                    return GetDefaultSvgName(engine, connection.Credentials.CredentialType, connection.Credentials.ConnectionSubType);
                case ConnectionType.VPN:
                    return GetDefaultSvgName(engine, connection.VPN.Application, connection.VPN.ApplicationSubType);
                case ConnectionType.Document:
                    return GetDefaultSvgName(engine, connection.Document.DocumentType, connection.Document.ConnectionSubType);
                case ConnectionType.Group:
                    return GetDefaultSvgName(engine, connection.GroupDetails.GroupType, connection.GroupDetails.ConnectionSubType);
                case ConnectionType.Sync:
                    return GetDefaultSvgName(engine, connection.Sync.SyncType, connection.Sync.ConnectionSubType);
                case ConnectionType.SessionTool:
                    return GetDefaultSvgName(engine, connection.Tools.ConnectionType, connection.Tools.ConnectionSubType);
                case ConnectionType.DataEntry:
                    return GetDefaultSvgName(engine, connection.DataEntry);
                case ConnectionType.PAM:
                    return GetDefaultSvgName(engine, connection.PAM.PamType, connection.PAM.ConnectionSubType, connection.PAM.AnyIdentityTemplateID, false);
                case ConnectionType.PAMProvider:
                    return GetDefaultSvgName(engine, connection.PAMProvider.PamType, connection.PAMProvider.ConnectionSubType, connection.PAMProvider.AnyIdentityTemplateID, true);
                default:
                    return GetDefaultSvgName(engine, connection.ConnectionType, connection.ConnectionSubType);
            }
        }

        /// <summary>
        /// Returns the search website icon.
        /// </summary>
        /// <param name="website">The website url.</param>
        /// <param name="defaultImage">The default image if none is found.</param>
        /// <param name="timeout">The request timeout.</param>
        /// <returns>Website find icon</returns>
        public static Image GetFavicon(string website, Image defaultImage, int timeout = 2000)
        {
            string faviconPath = string.Empty;
            
            // about:blank has no favicon, so it returns at once without caching.
            if (website == "about:blank")
            {
                return defaultImage;
            }
            
            try
            {
                // Only absolute URIs are fetched. Relative or malformed ones get defaultImage and
                // are not cached.
                if (!Uri.TryCreate(website, UriKind.Absolute, out Uri _))
                {
                    return defaultImage;
                }

                if (string.IsNullOrEmpty(new Uri(website).ToString()))
                {
                    return null;
                }

                // The path is replaced by favicon.ico at the root. The rest of the URI comes from
                // website, and the resulting URL is the cache key.
                var uri = new UriBuilder(website) { Path = "favicon.ico" };
                faviconPath = uri.Uri.ToString();
                
                if (faviconList.TryGetValue(faviconPath, out Image favicon))
                    return favicon;

                var webRequest = WebRequest.Create(faviconPath);
                
                // Timeout is in milliseconds, 2000 by default.
                webRequest.Timeout = timeout;
                
                using (Stream stream = webRequest.GetResponse().GetResponseStream())
                {
                    if (stream == null)
                    {
                        // A missing stream is cached as defaultImage, so the URL is not requested
                        // again.
                        faviconList.Add(faviconPath, defaultImage);
                        return defaultImage;
                    }

                    try
                    {
                        favicon = NSImage.FromStream(stream);
                    }
                    catch
                    {
                        // Undecodable data falls back to defaultImage, which is then cached like a
                        // real icon.
                        favicon = defaultImage;
                    }

                    faviconList.Add(faviconPath, favicon);
                    return favicon;
                }
            }
            catch (Exception ex)
            {
                LogManager.LogDebug(ex, false, true);
                
                // Failures after the favicon URL was built are cached with defaultImage. Earlier
                // failures are not, since faviconPath is still empty.
                if (!string.IsNullOrEmpty(faviconPath))
                {
                    faviconList.Add(faviconPath, defaultImage);
                }
                    
                return defaultImage;
            }
        }

        /// <summary>
        /// Gets the image of the specified file.
        /// </summary>
        /// <param name="engine">The connection engine.</param>
        /// <param name="fileName">The name of the file.</param>
        /// <param name="defaultWidth">The default width of the returning image.</param>
        /// <returns>The specified's file image, otherwise null of the file has no image image.</returns>
        public static Image GetImage(ConnectionEngine engine, string fileName, int defaultWidth)
        {
            return DoGetImage(engine, fileName, defaultWidth);
        }

        /// <summary>
        /// Gets the image from the specified binary representation of an image.
        /// </summary>
        /// <param name="bytes">The binary representation of an image.</param>
        /// <returns>If succes, the image of the specified binary representation, otherwise null.</returns>
        public static Image GetImage(byte[] bytes)
        {
            if (bytes == null)
            {
                return null;
            }
            
            if (IsSvgBytes(bytes))
            {
                // SVG bytes are rendered at 32 scaled by DpiManager with no device DPI. Other
                // bytes are decoded as they are, and a decode failure is logged and gives null.
                return ConvertSvgToImage(bytes, DpiManager.ScaleSize(32, null));
            }

            try
            {
                using (var stream = new MemoryStream(bytes))
                {
                    return Image.FromStream(stream);
                }
            }
            catch (Exception ex)
            {
                LogManager.LogDebugErrorWithoutErrorHandling(ex);
                return null;
            }
        }

        /// <summary>
        /// Gets the image of the specified connection id.
        /// </summary>
        /// <param name="engine">The connection engine.</param>
        /// <param name="connectionID">The connection's unique identifier.</param>
        /// <returns>If success, the specified connection's image, otherwise the application's small image.</returns>
        public static Image GetImageByConnectionID(ConnectionEngine engine, string connectionID)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            var engineAndConnection = engine.FindConnectionEx(connectionID, false);

            ConnectionEngine connectionEngine = engineAndConnection.Engine;
            Connection connection = engineAndConnection.Connection;
            
            if (connection != null)
            {
                // The image is resolved with the engine FindConnectionEx returns with the
                // connection, not the engine passed in.
                return GetSmallImage(connectionEngine, connection);
            }

            // Unknown IDs fall back to the application's small image.
            return ApplicationSmall;
        }

        /// <summary>
        /// Gets the binary representation of the specified image.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <returns>If success, the binary representation of the image, otherwise null.</returns>
        public static byte[] GetImageBytes(Image image)
        {
            return image.ToByteArray();
        }

        /// <summary>
        /// Gets the ImagePaletteType associated to the specified connectionType.
        /// </summary>
        /// <param name="connectionType">Connection type.</param>
        /// <returns>ImagePaletteType.</returns>
        public static ImagePaletteType GetImagePaletteType(ConnectionType connectionType)
        {
            switch (connectionType)
            {
                case ConnectionType.Contact:
                {
                    return ImagePaletteType.ContactDark;
                }
                case ConnectionType.Credential:
                {
                    return ImagePaletteType.SessionDark;
                }
                case ConnectionType.VPN:
                {
                    return ImagePaletteType.SessionLight;
                }
                case ConnectionType.Document:
                {
                    return ImagePaletteType.DocumentDark;
                }
                case ConnectionType.Group:
                {
                    return ImagePaletteType.Group;
                }
                case ConnectionType.Sync:
                {
                    return ImagePaletteType.SyncSessionDark;
                }
                case ConnectionType.SessionTool:
                {
                    return ImagePaletteType.SessionToolDark;
                }
                case ConnectionType.DataEntry:
                {
                    return ImagePaletteType.CodeDark;
                }
                case ConnectionType.Dashboard:
                {
                    return ImagePaletteType.SessionSystemLight;
                }
                // Types not listed, AddOn and PAM among them, use the Default palette.
                default:
                {
                    return ImagePaletteType.Default;
                }
            }
        }

        /// <summary>
        /// Gets the ImagePaletteType associated to the specified connection.
        /// </summary>
        /// <param name="connection">Connection type.</param>
        /// <returns>ImagePaletteType.</returns>
        public static ImagePaletteType GetImagePaletteType(Connection connection)
        {
            if (connection == null)
            {
                return ImagePaletteType.Default;
            }

            // A palette from a custom image name overrides the type's palette. A null result from
            // CustomImageManager falls back to the type.
            if (!string.IsNullOrEmpty(connection.ImageName))
            {
                var paletteType = CustomImageManager.GetCustomImagePaletteType(connection.ImageName);
                
                if (paletteType != null)
                {
                    return paletteType.Value;
                }
            }

            return GetImagePaletteType(connection.ConnectionType);
        }

        /// <summary>
        /// Gets the ImageList's index of the specified connection image.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="selected">true if the image's state is selected, otherwise false.</param>
        /// <returns>If success, the connection's image index, otherwise -1.</returns>
        public static int GetImageIndex(Connection connection, bool selected = false)
        {
            if (connection == null)
            {
                return -1;
            }

            // Lookup order is linked image, then stored image or custom name by MD5, then the
            // add-on entry, then the type's default key. GetAddOnImageIndex takes imageCacheLock
            // again, which a Monitor lock allows on the same thread.
            lock (imageCacheLock)
            {
                // With custom images disabled, only the add-on and default-type entries are
                // consulted.
                if (!OptionManager.Options.DisableCustomImages)
                {
                    // If custom images is enable
                    if (connection.HasLinkedImage)
                    {
                        // try to get by custom linked image
                        int index = GetImageIndexFromCache(connection.CustomImageID, !connection.HasLinkedImage & selected);
                        // Linked images are cached under their ID without a selected copy. The
                        // flag passed above is false inside this branch, so the plain entry is
                        // looked up. A miss (4) falls through to the next step.
                        if (index != ImageManager.NotFoundImageIndex)
                            return index;
                    }

                    // Covers stored image bytes and custom, non-bracketed image names, which
                    // LoadConnectionImages caches under ImageMD5. Stored bytes have no selected
                    // copy, so the plain key is used for them. Custom names have one, so the
                    // selected key is used.
                    if (connection.HasImage || (!IsDefaultColoredImage(connection) && !string.IsNullOrEmpty(connection.ImageName)))
                    {
                        // try to get by the image md5
                        int index = GetImageIndexFromCache(connection.ImageMD5, !connection.HasImage & selected);
                        if (index != ImageManager.NotFoundImageIndex && index != ImageManager.SelectedNotFoundImageIndex)
                            return index;
                    }
                }

                // Get by connection type and sub type
                if (connection.ConnectionType == ConnectionType.AddOn)
                {
                    return GetAddOnImageIndex(connection.ConnectionSubType, selected);
                }

                // A default coloured image is keyed with its ImageName appended, so it finds its
                // own entry. Other connections find their type's entry or its subtype-less
                // fallback.
                return GetImageIndexFromCache(GetConnectionDefaultImageKey(connection), selected);
            }
        }

        /// <summary>
        /// Gets the connection's large image.
        /// </summary>
        /// <param name="engine">The connection engine.</param>
        /// <param name="connection">The connection.</param>
        /// <returns>If success, the connection's large image, if not null.</returns>
        public static Image GetLargeImage(ConnectionEngine engine, Connection connection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            if (connection == null)
            {
                return null;
            }

            // Precedence is linked custom image, then ImageName (default coloured or custom), then
            // stored bytes, then the type default. A step that yields nothing falls through to the
            // next.
            if (connection.HasLinkedImage)
            {
                var linkedConnection = CustomImageManager.Images
                    .FirstOrDefault(x => x.ID == connection.CustomImageID.ToGuid());
                
                if (linkedConnection != null)
                {
                    // Linked images are built from their stored bytes at 32.
                    return GetImageFromImageBytes(linkedConnection.CustomImage.Image, 32);
                }
            }

            if (!string.IsNullOrEmpty(connection.ImageName))
            {
                if (IsDefaultColoredImage(connection))
                {
                    Image imageLarge = GetDefaultColoredImage(engine, connection, ImageSizeType.Large);
                    
                    if (imageLarge != null)
                        return imageLarge;
                }
                else
                {
                    Image imageLarge = CustomImageManager.LoadCustomLargeImage(connection.ImageName);
                    if (imageLarge != null)
                        return imageLarge;
                }
            }

            if (connection.HasImage)
            {
                return GetImageFromImageBytes(connection.Image, 32);
            }

            // PAMProvider has no case here and resolves through the generic ConnectionType
            // overload.
            switch (connection.ConnectionType)
            {
                case ConnectionType.Credential:
                {
                    return GetDefaultLargeImage(engine, connection.Credentials.CredentialType, connection.Credentials.ConnectionSubType);
                }
                case ConnectionType.VPN:
                {
                    return GetDefaultLargeImage(engine, connection.VPN.Application, connection.VPN.ApplicationSubType);
                }
                case ConnectionType.Contact:
                {
                    return GetDefaultLargeImage(connection.MetaInformation.ContactType, connection.MetaInformation.ConnectionSubType);
                }
                case ConnectionType.Document:
                {
                    return GetDefaultLargeImage(engine, connection.Document.DocumentType, connection.Document.ConnectionSubType);
                }
                case ConnectionType.SessionTool:
                {
                    return GetDefaultLargeImage(engine, connection.Tools.ConnectionType, connection.Tools.ConnectionSubType);
                }
                case ConnectionType.Group:
                {
                    return GetDefaultLargeImage(connection.GroupDetails.GroupType, connection.GroupDetails.ConnectionSubType);
                }
                case ConnectionType.Sync:
                {
                    return GetDefaultLargeImage(engine, connection.Sync.SyncType, connection.Sync.ConnectionSubType);
                }
                case ConnectionType.DataEntry:
                {
                    return GetDefaultLargeImage(engine, connection.DataEntry);
                }
                case ConnectionType.PAM:
                {
                    return GetDefaultLargeImage(engine, connection.PAM.PamType, connection.PAM.ConnectionSubType, connection.PAM.AnyIdentityTemplateID, false);
                }
                default:
                {
                    return GetDefaultLargeImage(engine, connection.ConnectionType, connection.ConnectionSubType);
                }
            }
        }

        /// <summary>
        /// Gets an application's large image.
        /// </summary>
        /// <param name="index">The index of the image.</param>
        /// <returns>If success, the application's large image of the specified index, otherwise null.</returns>
        public static Image GetLargeImage(int index)
        {
            lock (imageCacheLock)
            {
                // An out-of-range index, including -1, gives null instead of throwing.
                if (index < 0 || index >= cachedLargeImages.Count)
                {
                    return null;
                }

                return cachedLargeImages[index];
            }
        }

        public static Image GetLargeImageFromSVGName(string svgName, string defaultSvgName, int? deviceDpi = null)
        {
            if(!string.IsNullOrEmpty(svgName))
            {
                if (IsDefaultColoredImage(svgName))
                {
                    (Color, Color) colors = GetColorFromImageName(svgName);
                    Color primaryColor = colors.Item1;

                    if (primaryColor == null)
                    {
                        return null;
                    }
                    
                    Image imageLarge = ImageResources.GetSvgLargeImage(defaultSvgName, primaryColor, ImageEffect.None, deviceDpi);
                    if (imageLarge != null)
                    {
                        return imageLarge;
                    }
                }
                else
                {
                    Image imageLarge = CustomImageManager.LoadCustomLargeImage(svgName);
                    if (imageLarge != null)
                    {
                        return imageLarge;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the shell image index of the specified file.
        /// </summary>
        /// <param name="fileName">Path of the file.</param>
        /// <returns>The specified's file shell image, otherwise null of the file has no shell image.</returns>
        public static int GetShellLargeImageIndex(string fileName)
        {
            // Returns the small list's index. GetShellImageIndex adds to both shell lists
            // together, so the index is valid for ShellLargeImageList too.
            return GetShellImageIndex(fileName);
        }

        /// <summary>
        /// Gets the shell image index of the specified file.
        /// </summary>
        /// <param name="fileName">Path of the file.</param>
        /// <returns>The specified's file shell image, otherwise null of the file has no shell image.</returns>
        public static int GetShellSmallImageIndex(string fileName)
        {
            return GetShellImageIndex(fileName);
        }

        /// <summary>
        /// Gets an application's small image.
        /// </summary>
        /// <param name="index">The index of the image.</param>
        /// <returns>If success, the application's small image of the specified index, otherwise null.</returns>
        public static Image GetSmallImage(int index)
        {
            lock (imageCacheLock)
            {
                if (index < 0 || index >= cachedSmallImages.Count)
                {
                    return null;
                }

                return cachedSmallImages[index];
            }
        }

        /// <summary>
        /// Gets the connection's small image.
        /// </summary>
        /// <param name="engine">The connection engine.</param>
        /// <param name="connection">The connection.</param>
        /// <returns>If success, the connection's small image, otherwise null.</returns>
        public static Image GetSmallImage(ConnectionEngine engine, Connection connection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            if (connection == null)
            {
                return null;
            }

            if (connection.HasLinkedImage)
            {
                var image = CustomImageManager.Images.FirstOrDefault(x => x.ID == connection.CustomImageID.ToGuid());
                if (image != null)
                {
                    // Linked images are built from their stored bytes at 16.
                    return GetImageFromImageBytes(image.CustomImage.Image, 16);
                }
            }

            if (!string.IsNullOrEmpty(connection.ImageName))
            {
                if (IsDefaultColoredImage(connection))
                {
                    
                    Image imageSmall = GetDefaultColoredImage(engine, connection, ImageSizeType.Small);
                    
                    if (imageSmall != null)
                        return imageSmall;
                }
                else
                {
                    Image imageSmall = CustomImageManager.LoadCustomSmallImage(connection.ImageName);
                    if (imageSmall != null)
                        return imageSmall;
                }
            }

            if (connection.HasImage)
            {
                return GetImageFromImageBytes(connection.Image, 16);
            }

            // PAMProvider has no case here and resolves through the generic ConnectionType
            // overload.
            switch (connection.ConnectionType)
            {
                case ConnectionType.Contact:
                {
                    return GetDefaultSmallImage(connection.MetaInformation.ContactType, connection.MetaInformation.ConnectionSubType);
                }
                case ConnectionType.Credential:
                {
                    return GetDefaultSmallImage(engine, connection.Credentials.CredentialType, connection.Credentials.ConnectionSubType);
                }
                case ConnectionType.VPN:
                {
                    return GetDefaultSmallImage(engine, connection.VPN.Application, connection.VPN.ApplicationSubType);
                }
                case ConnectionType.Document:
                {
                    return GetDefaultSmallImage(engine, connection.Document.DocumentType, connection.Document.ConnectionSubType);
                }
                case ConnectionType.Group:
                {
                    return GetDefaultSmallImage(connection.GroupDetails.GroupType, connection.GroupDetails.ConnectionSubType);
                }
                case ConnectionType.Sync:
                {
                    return GetDefaultSmallImage(engine, connection.Sync.SyncType, connection.Sync.ConnectionSubType);
                }
                case ConnectionType.SessionTool:
                {
                    return GetDefaultSmallImage(engine, connection.Tools.ConnectionType, connection.Tools.ConnectionSubType);
                }
                case ConnectionType.DataEntry:
                {
                    return GetDefaultSmallImage(engine, connection.DataEntry);
                }
                case ConnectionType.PAM:
                {
                    return GetDefaultSmallImage(engine, connection.PAM.PamType, connection.PAM.ConnectionSubType, connection.PAM.AnyIdentityTemplateID, null, false);
                }
                default:
                {
                    return GetDefaultSmallImage(engine, connection.ConnectionType, connection.ConnectionSubType);
                }
            }
        }

        /// <summary>
        /// Gives -1 for a missing list, an empty name or an unknown name.
        /// </summary>
        public static int GetSmallImageIndex(ImageCollection imageList, string name)
        {
            if (imageList == null || string.IsNullOrEmpty(name))
            {
                return -1;
            }

            var image = imageList[name];

            if (image == null)
            {
                return -1;
            }

            return imageList.IndexOf(image);
        }

        /// <summary>
        /// Gets the connection's SvgName.
        /// </summary>
        public static string GetSvgName(ConnectionEngine engine, Connection connection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            if (connection == null)
            {
                return null;
            }

            // Custom image names come first. Linked and stored-byte images have no SVG name and
            // give null. Otherwise, default coloured images included, the type's default name is
            // returned.
            if (!string.IsNullOrEmpty(connection.ImageName) && !IsDefaultColoredImage(connection))
            {
                return CustomImageManager.GetCustomSvgName(connection.ImageName);
            }

            if (!connection.HasLinkedImage && !connection.HasImage)
            {
                return GetDefaultSvgName(engine, connection);
            }
            
            return null;
        }

        /// <summary>
        /// True if the default image is selected
        /// </summary>
        /// <param name="connection">Target Connection</param>
        /// <returns>True or false</returns>
        public static bool IsDefaultColoredImage(Connection connection)
        {
            if (connection == null)
            {
                return false;
            }

            return IsDefaultColoredImage(connection.ImageName);
        }
        
        /// <summary>
        /// True if the default image is selected
        /// </summary>
        /// <param name="imageName">Target ImageName</param>
        /// <returns>True or false</returns>
        public static bool IsDefaultColoredImage(string imageName)
        {
            if (string.IsNullOrEmpty(imageName))
            {
                return false;
            }

            // A leading "[" marks a default coloured image name. GetColorFromImageName reads the
            // colours inside the brackets.
            return imageName.StartsWith("[");
        }

        /// <summary>
        /// Checks if the specified image is default one.
        /// </summary>
        /// <param name="engine">The connection connection engine.</param>
        /// <param name="image">The image.</param>
        /// <param name="connectionSubType">The connection's subtype.</param>
        /// <param name="descriptors">The descriptors.</param>
        /// <returns>True if it's a default image, otherwise false.</returns>
        public static bool IsDefaultLargeImage(ConnectionEngine engine, Image image, string connectionSubType, IConnectionTypeDescriptor[] descriptors)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            // Compares each descriptor's large image for connectionSubType with ==. A null image
            // or null descriptors give false.
            if (descriptors == null || image == null)
            {
                return false;
            }

            foreach (var descriptor in descriptors)
            {
                if (descriptor.GetLargeImage(connectionSubType) == image)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks if the specified image is default one.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="connectionSubType">The connection's subtype.</param>
        /// <param name="descriptors">The descriptors.</param>
        /// <returns>True if it's a default image, otherwise false.</returns>
        public static bool IsDefaultSmallImage(Image image, string connectionSubType, ConnectionTypeDescriptor[] descriptors)
        {
            if (descriptors == null || image == null)
            {
                return false;
            }

            foreach (var descriptor in descriptors)
            {
                if (descriptor.GetSmallImage(connectionSubType) == image)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Check if the specified image bytes is an SVG.
        /// </summary>
        /// <param name="imageBytes">Image bytes.</param>
        /// <returns>True, if image is an SVG.</returns>
        public static bool IsSvgBytes(byte[] imageBytes)
        {
            // A byte sniff only: more than 10 bytes, starting with "<?" or "<s". SVG text with
            // leading whitespace or a byte-order mark counts as non-SVG, and any XML starting with
            // "<?" counts as SVG.
            return imageBytes != null && imageBytes.Length > 10 && imageBytes[0] == '<' && (imageBytes[1] == '?' || imageBytes[1] == 's'); // <svg, <?
        }
        
        /// <summary>
        /// Loads the application's image list.
        /// </summary>
        public static void LoadConnectionImages(ConnectionEngine engine)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            lock (imageCacheLock)
            {
                // imageCacheLock is held for the whole rebuild, so no index lookup sees a
                // half-filled cache.
                using (DebugStopwatchManager.Create())
                {
                    // Clear empties the image lists as well as the caches. Indexes restart at 0,
                    // which lets the fixed entries below land on the constant indexes.
                    Clear();

                    // These four calls must stay first and in this order, right after Clear. Each
                    // call adds a plain entry and then its selected copy, so together they fill
                    // indexes 0 to 7: GroupImageIndex (0), SelectedGroupImageIndex (1),
                    // RunningImageIndex (2), SelectedRunningImageIndex (3), NotFoundImageIndex
                    // (4), SelectedNotFoundImageIndex (5), GroupRootImageIndex (6) and
                    // SelectedGroupRootImageIndex (7). A null image here adds nothing and moves
                    // every later entry off those constants.
                    AddImageInCache(GroupSmall, GroupLarge, GroupImageKey, true);
                    AddImageInCache(ImageResources.StatusConnectedSmall, ImageResources.StatusConnectedLarge, RunningImageKey, true);
                    AddImageInCache(ImageResources.SessionAddOnSmall, ImageResources.SessionAddOnLarge, NotFoundImageKey, true);
                    AddImageInCache(ImageResources.GroupRootSmall, ImageResources.GroupRootLarge, GroupRootImageKey, true);

                    foreach (ConnectionTypeDescriptor descriptor in ConnectionTypeManager.Descriptors)
                    {
                        // Generic types are keyed by their enum name alone, matching the default
                        // case of GetConnectionDefaultImageKey. A null subtype asks each
                        // descriptor for its type-level image.
                        string key = descriptor.ConnectionType.ToString();
                        AddImageInCache(descriptor.GetSmallImage(null), descriptor.GetLargeImage(null), key, true);
                    }

                    foreach (SessionToolConnectionTypeDescriptor descriptor in SessionToolTypeManager.Descriptors)
                    {
                        string key = SessionToolKeyPrefix + descriptor.ConnectionType.ToString();
                        AddImageInCache(descriptor.GetSmallImage(null), descriptor.GetLargeImage(null), key, true);
                    }

                    foreach (CredentialResolverConnectionTypeDescriptor descriptor in CredentialTypeManager.Descriptors)
                    {
                        string key = CredentialResolverKeyPrefix + descriptor.ConnectionType.ToString();
                        AddImageInCache(descriptor.GetSmallImage(null), descriptor.GetLargeImage(null), key, true);
                    }

                    foreach (VPNTypeDescriptor descriptor in VPNManager.Descriptors)
                    {
                        string key = VPNKeyPrefix + descriptor.Application.ToString();
                        // VPN entries carry the subtype in the key, e.g. "VPN_A-B". This matches
                        // the key GetConnectionDefaultImageKey builds for a VPN connection with
                        // subtype B.
                        if (!string.IsNullOrEmpty(descriptor.ApplicationSubType))
                            key += SubTypeSeparator + descriptor.ApplicationSubType;

                        AddImageInCache(descriptor.DefaultSmallImage, descriptor.DefaultLargeImage, key, true);
                    }

                    foreach (DataEntryConnectionTypeDescriptor descriptor in DataEntryConnectionTypeManager.Descriptors)
                    {
                        string key = DataEntryKeyPrefix + descriptor.ConnectionType.ToString();
                        AddImageInCache(descriptor.GetSmallImage(null), descriptor.GetLargeImage(null), key, true);
                    }

                    foreach (GroupConnectionTypeDescriptor descriptor in GroupConnectionTypeManager.Descriptors)
                    {
                        string key = GroupKeyPrefix + descriptor.ConnectionType.ToString();
                        AddImageInCache(descriptor.GetSmallImage(null), descriptor.GetLargeImage(null), key, true);
                    }

                    foreach (SyncTypeDescriptor descriptor in SyncTypeManager.Descriptors)
                    {
                        string key = SyncKeyPrefix + descriptor.ConnectionType.ToString();
                        AddImageInCache(descriptor.GetSmallImage(null), descriptor.GetLargeImage(null), key, true);
                    }

                    foreach (DocumentTypeDescriptor descriptor in DocumentTypeManager.Descriptors)
                    {
                        string key = DocumentKeyPrefix + descriptor.ConnectionType.ToString();
                        AddImageInCache(descriptor.GetSmallImage(null), descriptor.GetLargeImage(null), key, true);
                    }

                    foreach (ContactTypeDescriptor descriptor in ContactTypeManager.Descriptors)
                    {
                        string key = ContactKeyPrefix + descriptor.ConnectionType.ToString();
                        AddImageInCache(descriptor.GetSmallImage(null), descriptor.GetLargeImage(null), key, true);
                    }

                    // PAM type images are cached only when the data source is online.
                    if (!engine.DataSource.IsOffline)
                    {
                        foreach (PamTypeDescriptor descriptor in PamTypeManager.GetDescriptors(engine))
                        {
                            string key = PAMKeyPrefix + descriptor.ConnectionType.ToString();
                            AddImageInCache(descriptor.GetSmallImage(null), descriptor.GetLargeImage(null), key, true);
                        }
                    }

                    // Per-connection images are cached only once the UI service is initialized.
                    // Before that, the lists hold only the fixed and type-level entries.
                    if (Kernel.UIService.Initialized)
                    {
                        LoadConnectionImages(engine, ConnectionManager.Connections);
                        if (engine.Context.IsUserVaultSupported)
                        {
                            LoadConnectionImages(engine, engine.UserEngine.Connections.ToArray());
                        }

                        if (engine.DataSource.IsGlobalVaultSupported)
                        {
                            LoadConnectionImages(engine, engine.GlobalEngine.Connections.ToArray());
                        }

                        if (PamVaultManager.IsSupported(engine))
                        {
                            LoadConnectionImages(engine, PamVaultManager.Connections);
                        }
                    }

                    // The image lists are filled last, in one batch, from the cache lists, so
                    // image-list index i is cache index i. actions is taken once and passed to
                    // both lists, so each selected entry gets tintWhite in both.
                    var actions = cachedImageDeferredActions.ToArray();

                    SmallImageList.Images.AddRange(cachedSmallImages.ToArray(), actions);
                    LargeImageList.Images.AddRange(cachedLargeImages.ToArray(), actions);
                }
            }
        }

        /// <summary>
        /// Loads the connection's image.
        /// </summary>
        /// <param name="engine">The connection engine.</param>
        /// <param name="connections">The connections.</param>
        private static void LoadConnectionImages(ConnectionEngine engine, Connection[] connections)
        {
            // Called only from the public LoadConnectionImages, inside imageCacheLock. Connection
            // order decides which image a shared key gets, because AddImageInCache keeps the first
            // one. Only direct children are added, not deeper descendants.
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            if (connections == null)
            {
                return;
            }

            // Create a new connection list in order to cache image for the connection's children too
            var allConnections = new List<Connection>();

            foreach (var connection in connections)
            {
                allConnections.Add(connection);
                foreach (var childConnection in connection.Children)
                {
                    allConnections.Add(childConnection);
                }
            }

            // Get only the connection with custom image
            if (OptionManager.Options.DisableCustomImages)
                return;

            // With custom images disabled, the method has already returned, so no per-connection
            // entry is cached, default ones included.
            foreach (var connection in allConnections)
            {
                // Try to get connection's linked image
                if (connection.HasLinkedImage)
                {
                    var linkedConnection = CustomImageManager.Images
                        .FirstOrDefault(x => x.ID == connection.CustomImageID.ToGuid());
                    
                    if (linkedConnection != null) // Load the connection's linked image, if any
                    {
                        // The same 32-pixel image serves as both small and large and is keyed by
                        // the linked image ID. continue skips the connection's own image.
                        var image = GetImageFromImageBytes(linkedConnection.CustomImage.Image, 32);
                        AddImageInCache(image, image, linkedConnection.ID.ToString());
                        continue;
                    }
                }

                // A connection with neither stored bytes nor an ImageName gets its resolved
                // default images cached under its type key, with a selected copy.
                if (!connection.HasImage && string.IsNullOrEmpty(connection.ImageName))
                {
                    string key = GetConnectionDefaultImageKey(connection);
                    AddImageInCache(GetSmallImage(engine, connection), GetLargeImage(engine, connection), key, true);
                }
                // Try to get connection's image
                else if (connection.HasImage)
                {
                    var image = GetImageFromImageBytes(connection.Image, 32);
                    // Stored bytes are keyed by ImageMD5, so connections with the same ImageMD5
                    // share one entry. No selected copy is added.
                    AddImageInCache(image, image, connection.ImageMD5);
                }
                else if (!string.IsNullOrEmpty(connection.ImageName))
                {
                    if (IsDefaultColoredImage(connection))
                    {
                        var key = GetConnectionDefaultImageKey(connection);
                        // Coloured default images are cached with a selected copy under the type
                        // key plus ImageName, matching GetConnectionDefaultImageKey.
                        AddImageInCache(GetDefaultColoredImage(engine, connection, ImageSizeType.Small), GetDefaultColoredImage(engine, connection, ImageSizeType.Large), key, true);
                    }
                    else
                    {
                        Image small = CustomImageManager.LoadCustomSmallImage(connection.ImageName);
                        Image large = CustomImageManager.LoadCustomLargeImage(connection.ImageName);
                        // Custom named images are keyed by ImageMD5 and get a selected copy.
                        AddImageInCache(small, large, connection.ImageMD5, true);
                    }
                }
            }
        }
        
        /// <summary>
        /// Clear all images caches.
        /// </summary>
        private static void Clear()
        {
            // Runs only under imageCacheLock. The image lists are emptied together with the caches
            // so their indexes stay in step.
            LargeImageList.Images.Clear();
            SmallImageList.Images.Clear();
            cachedSmallImages.Clear();
            cachedLargeImages.Clear();
            cachedImageDeferredActions.Clear();
            cachedImageKeys.Clear();
        }

        private static Guid CreateGuid(string stringGuid)
        {
            // A null or unparsable string gives Guid.Empty instead of throwing.
            if (!Guid.TryParse(stringGuid, out var guid))
            {
                guid = Guid.Empty;
            }

            return guid;
        }

        /// <summary>
        /// Gets the image of the specified file.
        /// </summary>
        /// <param name="engine">The connection engine.</param>
        /// <param name="fileName">The name of the file.</param>
        /// <param name="defaultWidth">The default width of the returning image.</param>
        /// <returns>The specified's file image, otherwise null of the file has no image image.</returns>
        private static Image DoGetImage(ConnectionEngine engine, string fileName, int defaultWidth)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }

            // Variables are expanded before the existence check, so fileName may hold variables.
            fileName = VariableManager.ExpandVariables(engine, fileName);

            if (!File.Exists(fileName))
            {
                return null;
            }

            // The extension check is case-insensitive. Only .ico, .jpg, .png and .bmp files give a
            // thumbnail; others give null.
            var ext = Path.GetExtension(fileName).NullToEmpty().ToLower();
            if (ext == ".ico" || ext == ".jpg" || ext == ".png" || ext == ".bmp")
            {
                return ImageHelper.CreateFileThumbnail(new NSImage(fileName), defaultWidth);
            }
            
            return null;
        }

        /// <summary>
        /// Gets the image key of the specified connection.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>The specified connection's image key, otherwise null if the connection doesn't have a defined image key.</returns>
        private static string GetConnectionDefaultImageKey(Connection connection)
        {
            // Builds the key under which a connection's default image is cached. The key is the
            // type prefix plus the enum name, then "-" + subtype if there is one, then the whole
            // ImageName for a default coloured image. A Sync connection of SyncType T with subtype
            // S and ImageName "[c]" gives "Sync_T-S[c]". The prefixes match those
            // LoadConnectionImages uses for descriptor entries, so a key with a subtype can fall
            // back to its type's entry ("Sync_T") through GetImageIndexFromCache.
            string key;
            string subKey;
            switch (connection.ConnectionType)
            {
                case ConnectionType.Contact:
                {
                    key = ContactKeyPrefix + connection.MetaInformation.ContactType.ToString();
                    subKey = connection.MetaInformation.ConnectionSubType;
                    break;
                }
                case ConnectionType.Credential:
                {
                    key = CredentialResolverKeyPrefix + connection.Credentials.CredentialType.ToString();
                    subKey = connection.Credentials.ConnectionSubType;
                    break;
                }
                case ConnectionType.VPN:
                {
                    key = VPNKeyPrefix + connection.VPN.Application.ToString();
                    subKey = connection.VPN.ApplicationSubType;
                    break;
                }
                case ConnectionType.Document:
                {
                    key = DocumentKeyPrefix + connection.Document.DocumentType.ToString();
                    subKey = connection.Document.ConnectionSubType;
                    break;
                }
                case ConnectionType.Group:
                {
                    key = GroupKeyPrefix + connection.GroupDetails.GroupType.ToString();
                    subKey = connection.GroupDetails.ConnectionSubType;
                    break;
                }
                case ConnectionType.PAM:
                {
                    key = PAMKeyPrefix + connection.PAM.PamType.ToString();
                    subKey = connection.PAM.ConnectionSubType;
                    break;
                }
                case ConnectionType.Sync:
                {
                    key = SyncKeyPrefix + connection.Sync.SyncType.ToString();
                    subKey = connection.Sync.ConnectionSubType;
                    break;
                }
                case ConnectionType.SessionTool:
                {
                    key = SessionToolKeyPrefix + connection.Tools.ConnectionType.ToString();
                    subKey = connection.Tools.ConnectionSubType;
                    break;
                }
                case ConnectionType.DataEntry:
                {
                    // A DataEntry connection with no types is keyed as General with no subtype.
                    // With several types, only the first one counts.
                    if(connection.DataEntry.ConnectionTypes.Count < 1)
					{
                        key = DataEntryKeyPrefix + DataEntryConnectionType.General.ToString();
                        subKey = string.Empty;
					}
					else
					{
						key = DataEntryKeyPrefix + connection.DataEntry.ConnectionTypes[0].DataEntryConnectionType.ToString();
						subKey = connection.DataEntry.ConnectionTypes[0].SubConnectionType;
					}
                    break;                    
                }
                default:
                {
                    key = connection.ConnectionType.ToString();
                    subKey = connection.ConnectionSubType;
                    break;
                }
            }

            if (!string.IsNullOrEmpty(subKey))
            {
                key = key + SubTypeSeparator + subKey;
            }

            // Appending the ImageName gives each colour its own entry, so two connections of one
            // type with different colours do not share an image.
            if (IsDefaultColoredImage(connection))
            {
                key += connection.ImageName;
            }

            return key;
        }

        /// <summary>
        /// Gets the image index from image cache based on the key.
        /// </summary>
        /// <returns>The image index.</returns>
        private static int GetImageIndexFromCache(string key, bool selected)
        {
            // Looks up a cached index by key, falling back to the part before the first
            // SubTypeSeparator. With key "VPN_X-Y" and selected = true it tries
            // "VPN_X-Y-SELECTED", then "VPN_X-SELECTED". A key without a separator has no
            // fallback. When nothing matches, it returns the not-found index for the requested
            // state (4 or 5), never -1. key must not be null, as IndexOf is called on it.
            var subKey = string.Empty;
            
            // The separator is searched for before "-selected" is appended, so that suffix is
            // never taken for a subtype separator.
            int index = key.IndexOf(SubTypeSeparator);
            if (index >= 0)
            {
                subKey = key.Substring(0, index);
                if (selected)
                    subKey += "-selected";
                subKey = subKey.ToUpper();
            }

            if (selected)
                key += "-selected";

            key = key.ToUpper();

            if (cachedImageKeys.TryGetValue(key, out int imageIndex))
            {
                return imageIndex;
            }

            if (!string.IsNullOrEmpty(subKey) && cachedImageKeys.TryGetValue(subKey, out int fallbackIndex))
            {
                return fallbackIndex;
            }

            return selected ? ImageManager.SelectedNotFoundImageIndex : ImageManager.NotFoundImageIndex;
        }
        
        private static int GetShellImageIndex(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return -1;
            }

            // The extension itself is the key, dot included and case as given, or "" for a file
            // without one.
            string ext = Path.GetExtension(fileName);
            string key = ext;

            if (!ShellSmallImageList.Images.ContainsKey(key))
            {
                Image small = GetIconFromExtension(ext, true, true);
                Image large = GetIconFromExtension(ext, false, true);

                // Both icons are added only when both exist, so the small and large shell lists
                // keep the same indexes.
                if (small != null && large != null)
                {
                    small.ImageName = key;
                    large.ImageName = key;
                    ShellSmallImageList.Images.Add(small);
                    ShellLargeImageList.Images.Add(large);
                }
                else
                {
                    return -1;
                }
            }

            return ShellSmallImageList.Images.IndexOfKey(key);
        }

        /// <summary>
        /// Gets the shell image of the specified extension.
        /// </summary>
        /// <param name="extension">The extension of the file (ex: .txt).</param>
        /// <param name="small">Indicate of the image is small (16x16).</param>
        /// <returns>The specified extension's shell image, otherwise null if the extension has no shell image.</returns>
        public static Image GetIconFromExtension(string extension, bool small, bool allowNoExtension = false)
        {
            try
            {
                string fileName;

                // An empty placeholder file named "File" + extension is created once in
                // ExtensionsDirectory and kept, so NSWorkspace can return the icon it shows for
                // that extension. With no extension and allowNoExtension false, the directory's
                // own icon is returned. Any exception is logged and gives null.
                if (!string.IsNullOrEmpty(extension) || allowNoExtension)
                {
                    fileName = Path.Combine(FileManager.ExtensionsDirectory, "File" + extension);
                    
                    if (!File.Exists(fileName))
                    {
                        File.WriteAllText(fileName, string.Empty);
                    }
                }
                else
                {
                    fileName = FileManager.ExtensionsDirectory;
                }

                return NSWorkspace.SharedWorkspace.IconForFile(fileName);
            }
            catch (Exception ex)
            {
                LogManager.LogSilentError(ex);
                return null;
            }
        }

        /// <summary>
        /// Gets the image from the specified binary representation of an image.
        /// </summary>
        /// <param name="imageBytes">The binary representation of an image.</param>
        /// <param name="size">If the image is an SVG, size is used.</param>
        /// <returns>If success, the image of the specified binary representation, otherwise null.</returns>
        public static Image GetImageFromImageBytes(byte[] imageBytes, int size)
        {
            // Both overloads accept (bytes, int). A call with two arguments binds to this one,
            // because C# prefers the candidate that needs no default value for an optional
            // parameter.
            if (imageBytes.IsNullOrEmpty())
            {
                return null;
            }

            NSImage image;
            
            // If SVG conversion throws, the same bytes are then tried as a raster image.
            if (IsSvgBytes(imageBytes))
            {
                try
                {
                    return ConvertSvgToImage(Encoding.UTF8.GetString(imageBytes), size);
                }
                catch (Exception ex)
                {
                    LogManager.LogDebug(ex, false, true);
                }
            }

            try
            {
                using (var stream = new MemoryStream(imageBytes))
                {
                    image = NSImage.FromStream(stream);
                }
            }
            catch
            {
                // Bytes that cannot be decoded give null.
                return null;
            }

                
            // An image larger than size is rebuilt as a size x size image. With size 16, a 40x40
            // source gets a 32x32 (2x) representation and a 16x16 one, while a 24x24 source gets
            // only the 16x16 one. Images no larger than size are returned as decoded.
            if (image.Size.Width > size || image.Size.Height > size)
            {
                var tmpImg = new NSImage(new CGSize(size, size));

                // Add retina representation (_2x) if not too large (_1x)
                if (image.Size.Width > size * 2 || image.Size.Height > size * 2)
                {
                    var retinaImg = (NSImage)ImageUtils.ResizeImage(image, size * 2, size * 2); 
                    tmpImg.AddRepresentation(retinaImg.Representations()[0]);
                }

                var finalImg = (NSImage)ImageUtils.ResizeImage(image, size, size);
                tmpImg.AddRepresentation(finalImg.Representations()[0]);
                image = tmpImg;
            }

            return image;
        }

        /// <summary>
        /// Gets the image from the specified binary representation of an image.
        /// </summary>
        /// <param name="imageBytes">The binary representation of an image.</param>
        /// <param name="size">If the image is an SVG, size is used.</param>
        /// <param name="deviceDPI">
        /// Based on the size, the function will find the neares image to provide the appropriate picture quality.
        /// </param>
        /// <returns>If success, the image of the specified binary representation, otherwise null.</returns>
        public static Image GetImageFromImageBytes(byte[] imageBytes, int size, int? deviceDPI = null)
        {
            if (imageBytes.IsNullOrEmpty())
            {
                return null;
            }

            // Raster images larger than DpiManager.ScaleSize(size, deviceDPI) are resized to it.
            // SVG input is converted at size. An exception from Image.FromStream reaches the
            // caller.
            int dpiSize = DpiManager.ScaleSize(size, deviceDPI);
            
            if (IsSvgBytes(imageBytes))
            {
                try
                {
                    return ConvertSvgToImage(Encoding.UTF8.GetString(imageBytes), size);
                }
                catch (Exception ex)
                {
                    LogManager.LogDebug(ex, false, true);
                }
            }

            using (var stream = new MemoryStream(imageBytes))
            {
                Image image = Daldevel.Drawing.Image.FromStream(stream);

                if (image.Width > dpiSize || image.Height > dpiSize)
                {
                    return Kernel.ImageUtilsService.ResizeImage(image, dpiSize, dpiSize);
                }

                return image;
            }
        }

        public static Stream GetStreamFromImage(NSImage image)
        {
            // Null when ToNSData returns null.
            return image.ToNSData()?.AsStream();
        }
        #endregion

        /// <summary>
        /// Appends one entry to the three parallel cache lists and records its position under the
        /// upper-cased key. A value in cachedImageKeys therefore indexes cachedSmallImages,
        /// cachedLargeImages and cachedImageDeferredActions alike. A key already present is never
        /// replaced, so the first images added under a key win. If either image is null, nothing is
        /// added, not even the selected variant. With addSelected, the selected variant goes right
        /// after the plain one under key + "-SELECTED": "VPN_X" gives "VPN_X" and "VPN_X-SELECTED".
        /// It is built from Copy() results and carries tintWhite as its deferred action. Called
        /// only with imageCacheLock held.
        /// </summary>
        private static void AddImageInCache(Image smallImage, Image largeImage, string key, bool addSelected = false)
        {
            if (smallImage == null || largeImage == null)
                return;
            
            // Keys are stored upper-case. Every lookup must upper-case its key the same way, as
            // GetImageIndexFromCache and GetAddOnImageIndex do.
            key = key.ToUpper();

            if (!cachedImageKeys.ContainsKey(key))
            {
                cachedSmallImages.Add(smallImage);
                cachedLargeImages.Add(largeImage);
                cachedImageDeferredActions.Add(null);
                // Count - 1 is the position just appended. The image lists give the same position
                // to the matching entry, because they are filled in the same order.
                cachedImageKeys[key] = cachedSmallImages.Count - 1;
            }

            if (addSelected)
            {
                key = key + "-" + "SELECTED";

                if (!cachedImageKeys.ContainsKey(key))
                {
                    Image smallCopy = smallImage.Copy();
                    Image largeCopy = largeImage.Copy();

                    cachedSmallImages.Add(smallCopy);
                    cachedLargeImages.Add(largeCopy);
                    cachedImageDeferredActions.Add(tintWhite);
                    cachedImageKeys[key] = cachedSmallImages.Count - 1;
                }
            }
        }

        #region Fields

        private const string SubTypeSeparator = "-";
        private const string GroupImageKey = "_Group";
        private const string GroupRootImageKey = "_GroupRoot";
        private const string NotFoundImageKey = "_NotFound";
        private const string RunningImageKey = "_Running";
        private const string ApplicationToolKeyPrefix = "ApplicationTool_";
        private const string ContactKeyPrefix = "Contact_";
        private const string CredentialResolverKeyPrefix = "CredentialResolver_";
        private const string DataEntryKeyPrefix = "DataEntry_";
        private const string DocumentKeyPrefix = "Doc_";
        private const string GroupKeyPrefix = "Group_";
        private const string PAMKeyPrefix = "PAM_";
        private const string SessionToolKeyPrefix = "SessionTool_";
        private const string SyncKeyPrefix = "Sync_";
        private const string VPNKeyPrefix = "VPN_";

        /// <summary>
        /// cachedLargeImages, cachedSmallImages and cachedImageDeferredActions are parallel lists.
        /// Entry i of each belongs together, and cachedImageKeys maps a key to that i. They grow
        /// only through AddImageInCache and are emptied only by Clear, both under imageCacheLock.
        /// Adding to one list alone shifts every later index.
        /// </summary>
        private static readonly List<Image> cachedLargeImages = new List<Image>();
        private static readonly List<Image> cachedSmallImages = new List<Image>();
        private static readonly Dictionary<string, int> cachedImageKeys = new Dictionary<string, int>();
        /// <summary>
        /// Null for plain entries and tintWhite for selected ones. The list is handed to the image
        /// lists together with the images, item for item.
        /// </summary>
        private static readonly List<Func<Image, Image>> cachedImageDeferredActions = new List<Func<Image, Image>>();
        /// <summary>
        /// Keyed by favicon URL. It also holds failures, stored as the defaultImage of the call
        /// that failed, so a cached URL is not requested again.
        /// </summary>
        private static readonly Dictionary<string, Image> faviconList = new Dictionary<string, Image>();
        private static readonly object imageCacheLock = new object();
        private static readonly Func<Image, Image> tintWhite = (image) => ImageHelper.ChangeColorControls(image, null, 1f, null);
        public class SvgConverterService : ISvgConverterService
        {
            public Image Convert(string svgText, string name, int size)
            {
                NSImage image = null;
                // CreateImageFromSVGContent runs through ThreadManager.Invoke, and image is read
                // right after. The result is the created image only if the delegate has completed
                // by the time Invoke returns; otherwise it is null.
                ThreadManager.Invoke(() =>
                {
                    image = ImageHelper.CreateImageFromSVGContent(svgText, name, new CGSize(size, size));
                });
                
                return image;
            }

            public Image ApplyEffect(Image image, Color palette, ImageEffect? effect)
            {
                return image;
            }
        }
        #endregion
    }
}
