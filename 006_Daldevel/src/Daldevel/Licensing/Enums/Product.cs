namespace Daldevel.Licensing.Enums
{
    /// <summary>
    /// The maker's products that a licence names.
    /// </summary>
    public enum Product
    {
        RemoteDesktopManager,
    }
}
