using Daldevel.Drawing;
using Daldevel.Images;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What the app knows of one kind of entry: its identity, whether this build supports it, the applications it starts.
    /// </summary>
    public interface IConnectionTypeDescriptor
    {
        InstallationPathInfo[] InstallationPathInfos { get; }

        bool IsDeprecated { get; }

        bool IsSupported { get; }

        string SubType { get; }

        string TypeID { get; }

        string SvgName { get; }

        ImagePaletteType ImagePaletteType { get; }

        Image DefaultLargeImage { get; }

        Image DefaultSmallImage { get; }

        string GetSvgName(string connectionSubType);

        Image GetLargeImage(string connectionSubType);

        Image GetSmallImage(string connectionSubType);
    }
}
