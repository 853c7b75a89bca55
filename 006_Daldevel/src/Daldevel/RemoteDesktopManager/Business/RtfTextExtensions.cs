namespace Daldevel.RemoteDesktopManager.Business
{
    public static class RtfTextExtensions
    {
        /// <summary>
        /// The plain text of a rich text (a text that is not RTF stays as it is).
        /// </summary>
        public static string ToText(this string rtf) => RtfHelper.ToText(rtf);
    }
}
