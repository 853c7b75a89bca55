/*
 * Splits both strings into alternating runs of digits and non-digits and compares them run by run,
 * returning at the first difference. When every compared run ties, the string with fewer
 * characters left sorts first.
 */
using System.Globalization;

namespace DaldevelData
{
    /// <summary>
    /// Compares names in natural order: runs of digits by their value ("Server 9" before "Server 10"), the rest as text
    /// of the culture, ignoring case.
    /// </summary>
    public static class AlphaNumericComparator
    {
        /// <summary>
        /// Neither argument may be null; an empty x skips the loop and sorts before any non-empty
        /// y.
        /// </summary>
        public static int Compare(string x, string y, CultureInfo culture)
        {
            int i = 0, j = 0;
            while (i < x.Length && j < y.Length)
            {
                string a = NextRun(x, ref i);
                string b = NextRun(y, ref j);
                // A pair in which only one run is digits falls to the culture comparison.
                int result = char.IsDigit(a[0]) && char.IsDigit(b[0])
                    ? CompareNumbers(a, b)
                    : string.Compare(a, b, culture, CompareOptions.IgnoreCase);
                if (result != 0)
                {
                    return result;
                }
            }

            return (x.Length - i).CompareTo(y.Length - j);
        }

        private static string NextRun(string value, ref int index)
        {
            int start = index;
            bool digits = char.IsDigit(value[index]);
            while (index < value.Length && char.IsDigit(value[index]) == digits)
            {
                index++;
            }

            return value.Substring(start, index - start);
        }

        private static int CompareNumbers(string a, string b)
        {
            a = a.TrimStart('0');
            b = b.TrimStart('0');
            // Leading zeros are dropped, so a longer run is the larger number: "007" against "10"
            // becomes "7" against "10", and 1 < 2 puts it first. Runs of equal length compare
            // digit by digit without parsing, so long runs cannot overflow.
            return a.Length != b.Length ? a.Length.CompareTo(b.Length) : string.CompareOrdinal(a, b);
        }
    }
}
