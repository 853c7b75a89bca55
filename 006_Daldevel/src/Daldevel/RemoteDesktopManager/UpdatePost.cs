using System.Xml.Serialization;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// A version offered by the update feed: its download (the enclosure).
    /// </summary>
    public class UpdatePost
    {
        [XmlElement("enclosure")]
        public UpdatePostDetail Detail { get; set; }
    }
}
