using System.Collections.Generic;
using System.Xml.Serialization;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// The versions of the application installed on this computer, the newest first.
    /// </summary>
    public class UpdateHistory
    {
        [XmlElement("Item")]
        public List<UpdateHistoryItem> ItemList { get; set; } = new List<UpdateHistoryItem>();

        [XmlIgnore]
        public UpdateHistoryItem[] Items => ItemList.ToArray();
    }
}
