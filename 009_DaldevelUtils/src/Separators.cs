namespace Daldevel.Utils
{
    /// <summary>
    /// The separators that texts are split on.
    /// </summary>
    public static class Separators
    {
        public const char AMPERSANDS = '&';

        public const char COMMA = ',';

        /// <summary>
        /// Line ends: CR LF, CR and LF.
        /// </summary>
        public static readonly char[] CrLFCrAndLf = { '\r', '\n' };
    }
}
