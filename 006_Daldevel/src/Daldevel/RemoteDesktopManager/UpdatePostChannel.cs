using System.Xml.Serialization;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// The channel of the update feed (a Sparkle appcast): one post per version offered.
    /// </summary>
    [XmlRoot("channel")]
    public class UpdatePostChannel
    {
        public const string SparkleNamespace = "http://www.andymatuschak.org/xml-namespaces/sparkle";

        public static XmlSerializerNamespaces XmlSerializerNamespaces { get; set; }

        [XmlElement("item")]
        public UpdatePost[] UpdatePosts { get; set; } = new UpdatePost[0];
    }
}
