namespace Daldevel.Utils
{
    public static class HtmlUtils
    {
        /// <summary>
        /// The text with the characters that HTML reads as markup written as entities.
        /// </summary>
        public static string HtmlEncode(string value)
        {
            return System.Net.WebUtility.HtmlEncode(value);
        }
    }
}
