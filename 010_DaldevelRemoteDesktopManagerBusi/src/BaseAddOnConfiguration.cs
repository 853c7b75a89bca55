using System.IO;
using System.Xml.Serialization;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// An add-on's settings, kept in the entry as XML: read from it (empty settings when there are none) and written back.
    /// </summary>
    public abstract class BaseAddOnConfiguration<T> where T : BaseAddOnConfiguration<T>, new()
    {
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(T));

        public static T FromXml(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return new T();
            }

            using (var reader = new StringReader(xml))
            {
                return (T)serializer.Deserialize(reader);
            }
        }

        public string ToXml()
        {
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, this);
                return writer.ToString();
            }
        }
    }
}
