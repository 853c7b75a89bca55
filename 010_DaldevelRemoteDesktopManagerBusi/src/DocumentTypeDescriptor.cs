using System;
using System.IO;
using System.Linq;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// One kind of document: the file extensions it opens (the filter) and whether the app shows it itself (embedded)
    /// or hands it to the application of the system (external).
    /// </summary>
    public class DocumentTypeDescriptor : BaseConnectionTypeDescriptor
    {
        public DocumentTypeDescriptor(DocumentConnectionType connectionType, params string[] filter)
        {
            ConnectionType = connectionType;
            Filter = filter;
        }

        public DocumentConnectionType ConnectionType { get; }

        public string[] Filter { get; }

        public virtual bool SupportEmbedded => false;

        public virtual bool SupportExternal => true;

        public override string TypeID => DocumentTypeManager.GetTypeID(ConnectionType, SubType);

        public bool IsDocumentFile(string fileName)
        {
            var extension = Path.GetExtension(fileName ?? string.Empty).TrimStart('.');
            return extension.Length > 0 && Filter.Any(f => string.Equals(f, extension, StringComparison.OrdinalIgnoreCase));
        }
    }
}
