namespace Daldevel.Images
{
    /// <summary>
    /// An effect applied to an icon as it is drawn.
    /// </summary>
    public enum ImageEffect
    {
        None,
    }
}
