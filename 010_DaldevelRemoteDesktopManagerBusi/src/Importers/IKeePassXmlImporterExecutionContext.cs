/*
 * Adds what the KeePass XML importer needs: a document-type lookup by attachment filename, and the
 * base group for imported entries.
 */
namespace Daldevel.RemoteDesktopManager.Business.Importers
{
    public interface IKeePassXmlImporterExecutionContext : ICsvPasswordImporterExecutionContext
    {
        (DocumentConnectionType DocumentConnectionType, string Preview, bool DisplayTabInformation)? GetDocumentConnectionTypeBasedOnFilename(string key);
        string GetBaseGroup();
    }
}
