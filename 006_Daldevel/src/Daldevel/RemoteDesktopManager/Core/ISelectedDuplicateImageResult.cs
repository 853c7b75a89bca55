namespace Daldevel.RemoteDesktopManager.Core
{
    /// <summary>
    /// What the user chose for an image that the system vault holds already: 0 use the vault's image, 1 add it again,
    /// 2 skip it; and whether the choice applies to every duplicate.
    /// </summary>
    public interface ISelectedDuplicateImageResult
    {
        bool ApplyToAllDuplicates { get; }

        int Result { get; }
    }
}
