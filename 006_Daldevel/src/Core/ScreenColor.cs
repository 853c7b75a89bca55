namespace Core
{
    /// <summary>
    /// The colour depth of an RDP session; each value is its bits per pixel, as an RDP file writes "session bpp:i:".
    /// </summary>
    public enum ScreenColor
    {
        Colors256 = 8,
        Colors15Bit = 15,
        Colors16Bit = 16,
        Colors24Bit = 24,
        Colors32Bit = 32
    }
}
