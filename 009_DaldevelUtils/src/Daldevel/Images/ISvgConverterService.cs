using Daldevel.Drawing;

namespace Daldevel.Images
{
    /// <summary>
    /// Draws an SVG icon into an image of a given size.
    /// </summary>
    public interface ISvgConverterService
    {
        Image Convert(string svgText, string name, int size);

        Image ApplyEffect(Image image, Color palette, ImageEffect? effect);
    }
}
