/*
 * Describes the certificate document kind, passing the base its type and five file extensions.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class CertificateDocumentTypeDescriptor : DocumentTypeDescriptor
    {
        public CertificateDocumentTypeDescriptor()
            : base(DocumentConnectionType.Certificate, "cer", "crt", "pem", "p12", "pfx")
        {
        }
    }
}
