/*
 * Maps the KeePass 2 XML export onto classes that XmlSerializer fills, so the attributes, not the
 * class and property names, decide which XML element each value comes from. Items holds Meta and
 * Root in document order as plain objects, so a reader picks them out by their runtime type.
 * Groups nest through Group1, each String keeps its values as an array of Value elements, and an
 * entry's Binary points through its Ref attribute into Meta's Binaries list.
 */
using System.Xml.Serialization;

namespace Daldevel.RemoteDesktopManager.Business.Importers.KeePass
{
    // The KeePass 2 XML export: <KeePassFile><Meta>...<Binaries/></Meta><Root><Group>...</Group></Root></KeePassFile>.
    // A group holds its groups and its entries; an entry holds <String> key/value pairs and <Binary> references
    // (Ref) into the file's binaries, which are gzipped and base64 encoded.

    [XmlRoot("KeePassFile")]
    public class KeePassFile
    {
        [XmlElement("Meta", typeof(KeePassFileMeta))]
        [XmlElement("Root", typeof(KeePassFileRoot))]
        public object[] Items { get; set; }
    }

    public class KeePassFileMeta
    {
        [XmlArrayItem("Binary")]
        public KeePassFileMetaBinary[] Binaries { get; set; }
    }

    public class KeePassFileMetaBinary
    {
        [XmlText]
        public string Binary { get; set; }
    }

    public class KeePassFileRoot
    {
        [XmlElement("Group")]
        public Group[] Group { get; set; }
    }

    public class Group
    {
        public string Name { get; set; }

        /// <summary>
        /// Child groups use the same Group element name as the root's list, so each level of
        /// nesting is read into this same class.
        /// </summary>
        [XmlElement("Group")]
        public Group[] Group1 { get; set; }

        [XmlElement("Entry")]
        public GroupEntry[] Entry { get; set; }
    }

    public class GroupEntry
    {
        public string UUID { get; set; }

        [XmlElement("String")]
        public GroupEntryString[] String { get; set; }

        [XmlElement("Binary")]
        public GroupEntryBinary[] Binaries { get; set; }
    }

    public class GroupEntryString
    {
        public string Key { get; set; }

        [XmlElement("Value")]
        public GroupEntryStringValue[] Value { get; set; }
    }

    public class GroupEntryStringValue
    {
        [XmlText]
        public string Value { get; set; }
    }

    public class GroupEntryBinary
    {
        public string Key { get; set; }

        public GroupEntryBinaryValue Value { get; set; }
    }

    public class GroupEntryBinaryValue
    {
        [XmlAttribute]
        public string Ref { get; set; }
    }
}
