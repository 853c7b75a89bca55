namespace Daldevel.Images
{
    /// <summary>
    /// The two sizes of an entry's icon: small (16 points) and large (32 points).
    /// </summary>
    public enum ImageSizeType
    {
        Small,
        Large,
    }
}
