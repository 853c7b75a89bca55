namespace Daldevel.Core.Graphics
{
    /// <summary>
    /// The images of a view's items, found by index or by image name.
    /// </summary>
    public class ImageList
    {
        public ImageCollection Images { get; } = new ImageCollection();
    }
}
