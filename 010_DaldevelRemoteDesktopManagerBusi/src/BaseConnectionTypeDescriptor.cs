using System;
using Daldevel.Drawing;
using Daldevel.Images;
using Daldevel.Resources;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The common part of the descriptors: a supported, current kind without outside application unless a kind says otherwise.
    /// </summary>
    public abstract class BaseConnectionTypeDescriptor : IConnectionTypeDescriptor
    {
        public virtual InstallationPathInfo[] InstallationPathInfos => Array.Empty<InstallationPathInfo>();

        public virtual bool IsDeprecated => false;

        public virtual bool IsSupported => true;

        public virtual string SubType => null;

        public abstract string TypeID { get; }

        public virtual string TypeName(Connection connection) => TypeID;

        /// <summary>
        /// The name of the kind's icon (the icons are named after the kinds).
        /// </summary>
        public virtual string SvgName => TypeID;

        public virtual ImagePaletteType ImagePaletteType => ImagePaletteType.Default;

        public Image DefaultLargeImage => GetLargeImage(SubType);

        public Image DefaultSmallImage => GetSmallImage(SubType);

        public virtual string GetSvgName(string connectionSubType) => SvgName;

        public Image GetLargeImage(string connectionSubType) => ImageResources.GetSvgLargeImage(GetSvgName(connectionSubType), ImagePaletteType);

        public Image GetSmallImage(string connectionSubType) => ImageResources.GetSvgSmallImage(GetSvgName(connectionSubType), ImagePaletteType);

    

        /// <summary>
        /// The kind is left out of the free edition.
        /// </summary>
        public virtual bool IsExcludedFromFree => false;
    }
}
