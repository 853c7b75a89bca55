
/*
 * Extends the CSV password importer context with host operations a CSV import service needs. These
 * cover creating connections from a template or a type name, finding templates by name, and
 * setting the port, the subtype or an arbitrary named property on a connection.
 */
namespace Daldevel.RemoteDesktopManager.Business.Importers
{
    public interface ICsvImportServiceExecutionContext : ICsvPasswordImporterExecutionContext
    {
        Connection CreateFromTemplate(string templateId, bool allowEmpty, ConnectionType defaultType);
        Connection CreateConnectionByTypeName(string connectionTypeName, string subType);
        Connection FindTemplateByName(string name);
        void SetHostPort(Connection connection, int port);
        void SetConnectionSubType(Connection connection, string entrySubType);
        bool SetPropertyDirect(object source, string containerName, string propertyName, object value);
    }
}
