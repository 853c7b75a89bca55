/*
 * XML-serializable container for a list of connection data sources. The serializer works through
 * DataSources, whose array items name every concrete data source type it can write and read. The
 * live list is exposed as DataSourceList and is skipped by XML. Elements the serializer does not
 * recognise are kept in UnknownProperties so they can be written back.
 */
using Daldevel.RemoteDesktopManager.Business.DataSources;

namespace Daldevel.RemoteDesktopManager.Business;

/// <summary>
/// Serialization uses a pre-generated serializer assembly named Services.XmlSerializers when the
/// runtime can load it.
/// </summary>
[Serializable]
[System.Xml.Serialization.XmlSerializerAssembly("Services.XmlSerializers")]
public class DataSourceExporter
{
    public DataSourceExporter()
    {
    }

    /// <summary>
    /// Ignored by XML so the same items are not serialized twice; it returns the backing list
    /// itself, not a copy.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public SortableBindingList<BaseConnectionDataSource> DataSourceList => this.dataSourceList;

    /// <summary>
    /// Each concrete type needs its own XmlArrayItem entry, because a data source of an unlisted
    /// type cannot be serialized through this array.
    /// </summary>
    [System.Xml.Serialization.XmlArrayItem(typeof(DaldevelOnlineDriveConnectionDataSource))]
    [System.Xml.Serialization.XmlArrayItem(typeof(DropBoxConnectionDataSource))]
    [System.Xml.Serialization.XmlArrayItem(typeof(FtpConnectionDataSource))]
    [System.Xml.Serialization.XmlArrayItem(typeof(GoogleDriveConnectionDataSource))]
    [System.Xml.Serialization.XmlArrayItem(typeof(MariaDBConnectionDataSource))]
    [System.Xml.Serialization.XmlArrayItem(typeof(MySQLConnectionDataSource))]
    [System.Xml.Serialization.XmlArrayItem(typeof(RDMOConnectionDataSource))]
    [System.Xml.Serialization.XmlArrayItem(typeof(RDMSConnectionDataSource))]
    [System.Xml.Serialization.XmlArrayItem(typeof(S3ConnectionDataSource))]
    [System.Xml.Serialization.XmlArrayItem(typeof(SFTPConnectionDataSource))]
    [System.Xml.Serialization.XmlArrayItem(typeof(SQLServerConnectionDataSource))]
    [System.Xml.Serialization.XmlArrayItem(typeof(SQLiteConnectionDataSource))]
    [System.Xml.Serialization.XmlArrayItem(typeof(WebConnectionDataSource))]
    [System.Xml.Serialization.XmlArrayItem(typeof(WebDavConnectionDataSource))]
    [System.Xml.Serialization.XmlArrayItem(typeof(XmlConnectionDataSource))]
    [System.Xml.Serialization.XmlArrayItem(typeof(HubConnectionDataSource))]
    [System.Xml.Serialization.XmlArrayItem(typeof(HubPersonalConnectionDataSource))]
    public BaseConnectionDataSource[] DataSources
    {
        // Each get builds a new array, so changing the array does not change the list.
        get => new List<BaseConnectionDataSource>(this.DataSourceList).ToArray();
        set
        {
            // The setter refills the existing readonly list instead of replacing it, so references
            // obtained from DataSourceList stay valid.
            this.dataSourceList.Clear();

            foreach (BaseConnectionDataSource ct in value)
            {
                this.dataSourceList.Add(ct);
            }
        }
    }

    [System.Xml.Serialization.XmlAnyElement]
    public System.Xml.XmlElement[] UnknownProperties // Used to store unknown properties when loading the xml data. This allow to keep the xml structure and avoid compatibility issue with an older version
    {
        get;
        set;
    }

    private readonly SortableBindingList<BaseConnectionDataSource> dataSourceList = new SortableBindingList<BaseConnectionDataSource>();
}
