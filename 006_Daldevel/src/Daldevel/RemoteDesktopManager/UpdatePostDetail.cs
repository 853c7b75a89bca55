using System;
using System.Xml.Serialization;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// The download of a version in the update feed: its address and its version number.
    /// </summary>
    public class UpdatePostDetail
    {
        [XmlAttribute("url")]
        public string Url { get; set; }

        [XmlAttribute("version", Namespace = UpdatePostChannel.SparkleNamespace)]
        public string VersionText { get; set; }

        [XmlIgnore]
        public Version Version => System.Version.Parse(VersionText);
    }
}
