using System;
using Daldevel.Drawing;
using Daldevel.Images;
using Daldevel.RemoteDesktopManager.Properties;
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

        /// <summary>
        /// The kind's sub type is the one given: no sub type is an empty one, and the case is ignored.
        /// </summary>
        protected bool IsSubType(string connectionSubType) => string.Equals(SubType ?? string.Empty, connectionSubType ?? string.Empty, StringComparison.OrdinalIgnoreCase);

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

        /// <summary>
        /// The rows of an entry's fields in its HTML overview: its host and credentials, the password concealed.
        /// </summary>
        public virtual OverviewRow[] ExportToHtml(Connection connection, HtmlExportParameters parameters)
        {
            return CreateHtmlRows(connection.Host, connection.HostUserName, connection.HostDomain, connection.HostPassword, parameters);
        }

        protected static OverviewRow[] CreateHtmlRows(string host, string userName, string domain, string password, HtmlExportParameters parameters, params OverviewRow[] more)
        {
            OverviewRow[] rows =
            [
                new OverviewRow { ClassName = "Host", Label = UIResources.lblHost, Value = host },
                new OverviewRow { ClassName = "UserName", Label = UIResources.lblUsername, Value = userName },
                new OverviewRow { ClassName = "Domain", Label = UIResources.lblDomain, Value = domain },
                new OverviewRowPassword(password, parameters.Password, parameters.Mode != HtmlExportMode.Context, [OverviewRow.CreateRevealItemButton(true)]) { ClassName = "Password", Label = UIResources.lblPassword },
                .. more
            ];

            return rows.Where(row => !string.IsNullOrEmpty(row.Value)).ToArray();
        }
    }
}
