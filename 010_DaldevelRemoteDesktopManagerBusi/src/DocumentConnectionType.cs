/*
 * Lists the document kinds that DocumentTypeDescriptor and DocumentConnection refer to.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The kind of a document entry.
    /// </summary>
    public enum DocumentConnectionType
    {
        /// <summary>
        /// Values follow declared order, from Unknown at 0 to Terraform at 28, so inserting a
        /// member shifts every value after it.
        /// </summary>
        Unknown,
        ActiveDocument,
        Certificate,
        DaldevelDocumentation,
        Email,
        Excel,
        Html,
        Word,
        PowerPoint,
        OneNote,
        Pdf,
        Visio,
        Text,
        Rtf,
        Image,
        Phonebook,
        Spreadsheet,
        RichTextEditor,
        Video,
        HtmlEditor,
        RDD,
        TextEditor,
        Xml,
        Json,
        SourceCode,
        Config,
        Dockerfile,
        Yaml,
        Terraform
    }
}
