/*
 * Small extension helpers over arrays, lists and sequences that wrap Array, List and LINQ calls,
 * plus one shared empty string array.
 */
namespace Daldevel.Utils
{
    public static class ArrayUtils
    {
        public static void ForEach<T>(this T[] values, Action<T> action)
        {
            Array.ForEach(values, action);
        }

        /// <summary>
        /// Both arrays hold the same bytes; two nulls are equal, a null and an array are not.
        /// </summary>
        public static bool AreEqual(byte[] first, byte[] second)
        {
            if (first == null || second == null)
            {
                return first == second;
            }

            return first.AsSpan().SequenceEqual(second);
        }

        public static bool IsEmpty<T>(this T[] values)
        {
            // A null array throws here, unlike IsNullOrEmpty, which accepts null.
            return values.Length == 0;
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> values)
        {
            // Any stops at the first element, so a lazy sequence is not walked to its end.
            return values == null || !values.Any();
        }

        public static void Remove<T>(this List<T> values, Predicate<T> match)
        {
            // RemoveAll drops every element that matches, and the count it returns is discarded.
            values.RemoveAll(match);
        }

        public static IEnumerable<T> OrEmpty<T>(this IEnumerable<T> values)
        {
            return values ?? Enumerable.Empty<T>();
        }

        public static T[] ToSingleArray<T>(this T value)
        {
            return new[] { value };
        }

        /// <summary>
        /// A single instance that every caller shares.
        /// </summary>
        public static readonly string[] Empty = new string[0];

        public static bool IsEmpty<T>(this ICollection<T> values)
        {
            return values.Count == 0;
        }
    }
}
