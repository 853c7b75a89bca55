namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// One of the user's SVG icons: its image name (the icon's name and a color name), the MD5 of the name and the file.
    /// </summary>
    public class CustomImageSet
    {
        public string ImageMD5 { get; set; }

        public string ImageName { get; set; }

        public string SvgImagePath { get; set; }
    }
}
