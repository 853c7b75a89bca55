namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// How a value's length compares with the length that a mandatory property asks for.
    /// </summary>
    public enum MandatoryPropertyLengthResult
    {
        Valid,
        LengthTooShort,
        LengthTooLong,
        LengthNotInRange,
        LengthNotEqual
    }
}
