/*
 * The source code document kind, passed to the base with the strings cs through sql, and marked
 * embeddable.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class SourceCodeDocumentTypeDescriptor : DocumentTypeDescriptor
    {
        public SourceCodeDocumentTypeDescriptor()
            : base(DocumentConnectionType.SourceCode, "cs", "js", "ts", "py", "ps1", "sh", "sql")
        {
        }

        public override bool SupportEmbedded => true;
    }
}
