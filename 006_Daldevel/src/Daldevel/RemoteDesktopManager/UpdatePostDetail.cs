using System;
using System.Xml.Serialization;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// The download of a version in the update feed: its version number.
    /// </summary>
    public class UpdatePostDetail
    {
        [XmlAttribute("version", Namespace = UpdatePostChannel.SparkleNamespace)]
        public string VersionText { get; set; }

        [XmlIgnore]
        public Version Version => System.Version.Parse(VersionText);
    }
}
