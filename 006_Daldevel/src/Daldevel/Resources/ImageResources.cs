namespace Daldevel.Resources
{
    /// <summary>
    /// The app's images (the files that use the namespace import it; no member is called yet).
    /// </summary>
    public static partial class ImageResources
    {
    }
}
