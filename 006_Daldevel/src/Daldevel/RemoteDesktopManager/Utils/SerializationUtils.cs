using System.IO;
using System.Text;
using System.Xml;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Utils
{
    /// <summary>
    /// Objects to XML and back with the XML serializer.
    /// </summary>
    public static class SerializationUtils
    {
        public static string SaveObjectToString(object value)
        {
            var builder = new StringBuilder();
            using (var writer = XmlWriter.Create(builder, new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true }))
            {
                SerializationManager.GetSerializer(value.GetType()).Serialize(writer, value);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Reads the object back; elements that its type does not know are skipped.
        /// </summary>
        public static T LoadObjectFromString<T>(string value, bool ignoreUnknownElements)
        {
            using (var reader = new StringReader(value))
            {
                return (T)SerializationManager.GetSerializer(typeof(T)).Deserialize(reader);
            }
        }

        /// <summary>
        /// The text is an XML document (an encrypted file is not).
        /// </summary>
        public static bool IsXml(string value)
        {
            try
            {
                new XmlDocument().LoadXml(value);
                return true;
            }
            catch (XmlException)
            {
                return false;
            }
        }
    }
}
