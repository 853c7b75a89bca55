using System.IO;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// An add-on's settings, kept in the entry as XML: read from it (empty settings when there are none) and written back.
    /// </summary>
    public abstract class BaseAddOnConfiguration<T> where T : BaseAddOnConfiguration<T>, new()
    {
        public static T FromXml(string xml)
        {
            return string.IsNullOrEmpty(xml) ? new T() : SerializationManager.LoadObjectFromString<T>(xml);
        }

        public string ToXml()
        {
            using (var writer = new StringWriter())
            {
                SerializationManager.GetSerializer(typeof(T)).Serialize(writer, this);
                return writer.ToString();
            }
        }
    }
}
