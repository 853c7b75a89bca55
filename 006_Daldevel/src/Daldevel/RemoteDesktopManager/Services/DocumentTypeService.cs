/*
 * Answers document type questions by forwarding each call to the static DocumentTypeManager: which
 * descriptor fits a file name, a connection or a type and subtype, which file filters and type IDs
 * apply, and how a document is exported or prepared. Some calls fix extra manager arguments so
 * callers cannot set them. The non-generic base interface receives the same descriptor array as
 * the typed property.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class DocumentTypeService : IDocumentTypeService
    {
        public DocumentTypeDescriptor[] Descriptors => DocumentTypeManager.Descriptors;

        public string ServiceName => "DocumentTypeService";

        /// <summary>
        /// Array covariance lets the DocumentTypeDescriptor array stand in for the interface array
        /// with no copy or cast; storing an element of another type through this view throws
        /// ArrayTypeMismatchException.
        /// </summary>
        IConnectionTypeDescriptor[] IBaseConnectionTypeService.Descriptors => Descriptors;

        public byte[] ExportDocumentToBytes(ConnectionEngine engine, Business.Connection connection)
        {
            return DocumentTypeManager.ExportDocumentToBytes(engine, connection);
        }

        public string ExportDocumentToString(ConnectionEngine engine, Business.Connection connection)
        {
            return DocumentTypeManager.ExportDocumentToString(engine, connection);
        }

        /// <summary>
        /// Passes a fixed true and false as the manager's last two arguments, so this call offers
        /// none of the manager's other combinations.
        /// </summary>
        public string ExportDocumentToText(ConnectionEngine engine, Business.Connection connection)
        {
            return DocumentTypeManager.ExportDocumentToText(engine, connection, true, false);
        }

        /// <summary>
        /// Three Find overloads pick a descriptor from a file name, from an existing connection, or
        /// from a type and subtype pair.
        /// </summary>
        public DocumentTypeDescriptor Find(ConnectionEngine engine, string fileName)
        {
            return DocumentTypeManager.Find(engine, fileName);
        }

        public DocumentTypeDescriptor Find(ConnectionEngine engine, Business.Connection connection)
        {
            return DocumentTypeManager.Find(engine, connection);
        }

        public DocumentTypeDescriptor Find(ConnectionEngine engine, DocumentConnectionType connectionType, string connectionSubType)
        {
            return DocumentTypeManager.Find(engine, connectionType, connectionSubType);
        }

        public DocumentConnectionType GetDocumentTypeFromExtension(string fileName)
        {
            return DocumentTypeManager.GetDocumentTypeFromExtension(fileName);
        }

        public string[] GetFilter(ConnectionEngine engine, DocumentConnectionType documentConnectionType, string connectionSubType)
        {
            return DocumentTypeManager.GetFilter(engine, documentConnectionType, connectionSubType);
        }

        public string[] GetFilter(ConnectionEngine engine, Business.Connection connection)
        {
            return DocumentTypeManager.GetFilter(engine, connection);
        }

        public string GetTypeID(DocumentConnectionType connectionType, string connectionSubType)
        {
            return DocumentTypeManager.GetTypeID(connectionType, connectionSubType);
        }

        public bool IsEditor(Business.Connection connection)
        {
            return DocumentTypeManager.IsEditor(connection);
        }

        public bool IsEmbeddedDataInAttachment(Business.Connection connection)
        {
            return DocumentTypeManager.IsEmbeddedDataInAttachment(connection);
        }

        /// <summary>
        /// tempDocumentReadOnly defaults to true and is forwarded as is.
        /// </summary>
        public string PrepareDocument(ConnectionEngine engine, Business.Connection connection, bool tempDocumentReadOnly = true)
        {
            return DocumentTypeManager.PrepareDocument(engine, connection, tempDocumentReadOnly);
        }

        /// <summary>
        /// Always passes false as the manager's final argument, after the open mode.
        /// </summary>
        public void SetReadOnlyStateOnOpen(ConnectionEngine engine, Business.Connection connection, string filename, OpenConnectionMode openConnectionMode)
        {
            DocumentTypeManager.SetReadOnlyStateOnOpen(engine, connection, filename, openConnectionMode, false);
        }
    }
}
