/*
 * Picks a length rule from which limits are above zero: an exact length when both limits match, a
 * range when both are set, otherwise a minimum or a maximum alone.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A property that the data source makes mandatory, with the length its value must have (0: any).
    /// </summary>
    public class MandatoryPropertyEntity
    {
        public string Property { get; set; }

        public int MinimumLength { get; set; }

        public int MaximumLength { get; set; }

        public MandatoryPropertyLengthResult VerifyLength(int length)
        {
            // With limits 8 and 8, a length of 7 gives LengthNotEqual.
            if (MinimumLength > 0 && MinimumLength == MaximumLength)
            {
                return length == MinimumLength ? MandatoryPropertyLengthResult.Valid : MandatoryPropertyLengthResult.LengthNotEqual;
            }

            // With limits 4 and 10, a length of 12 gives LengthNotInRange, not LengthTooLong.
            if (MinimumLength > 0 && MaximumLength > 0)
            {
                return length >= MinimumLength && length <= MaximumLength ? MandatoryPropertyLengthResult.Valid : MandatoryPropertyLengthResult.LengthNotInRange;
            }

            // Reached with at most one limit set: with limits 4 and 0, length 3 is too short; with
            // 0 and 10, length 11 is too long.
            if (length < MinimumLength)
            {
                return MandatoryPropertyLengthResult.LengthTooShort;
            }

            return MaximumLength > 0 && length > MaximumLength ? MandatoryPropertyLengthResult.LengthTooLong : MandatoryPropertyLengthResult.Valid;
        }
    }
}
