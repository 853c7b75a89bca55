using System.Xml.Serialization;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// A version offered by the update feed: its title and its download (the enclosure).
    /// </summary>
    public class UpdatePost
    {
        [XmlElement("title")]
        public string Title { get; set; }

        [XmlElement("enclosure")]
        public UpdatePostDetail Detail { get; set; }
    }
}
