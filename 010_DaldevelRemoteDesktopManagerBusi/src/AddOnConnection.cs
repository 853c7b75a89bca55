using System.Xml.Linq;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The session of an entry that an add-on opens: its host, credentials and the add-on's own settings as XML.
    /// </summary>
    public class AddOnConnection
    {
        public string Host { get; set; }

        public string Password { get; set; }

        public string Properties { get; set; }

        /// <summary>
        /// A field of the add-on's settings (an element of that name in Properties), or the default when it has none.
        /// </summary>
        public string GetStringField(string name, string defaultValue)
        {
            if (string.IsNullOrEmpty(Properties))
            {
                return defaultValue;
            }

            return XElement.Parse(Properties).Element(name)?.Value ?? defaultValue;
        }
    }
}
