using Daldevel.RemoteDesktopManager.Functions;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A row of the HTML overview: a label and its value; the kinds of rows derived from it are drawn each by their
    /// own template.
    /// </summary>
    public class OverviewRow
    {
        /// <summary>
        /// The row's style class, named after the field it shows.
        /// </summary>
        public string ClassName { get; set; }

        public string Label { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// The button that shows a concealed value; it is off for a user who may not see it.
        /// </summary>
        public static ActionButton CreateRevealItemButton(bool canViewSensitiveInformation)
        {
            return new ActionButton("reveal", null, canViewSensitiveInformation);
        }

        /// <summary>
        /// The button that sends a value of the entry (its property path) with Daldevel Send, where the data source allows it.
        /// </summary>
        public static ActionButton CreateSendButton(ConnectionEngine engine, bool allowDaldevelSend, Connection connection, string propertyPath)
        {
            return allowDaldevelSend ? new ActionButton("send", $"{connection.ID}/{propertyPath}", true) : null;
        }

        /// <summary>
        /// The button that has the app copy a concealed value to the clipboard; it is off for a user who may not see it.
        /// </summary>
        public static ActionButton CreateCopyButton(bool canViewSensitiveInformation, ProtocolHandlerExecuteAction action)
        {
            return new ActionButton("copy", action.ToString(), canViewSensitiveInformation);
        }
    }
}
