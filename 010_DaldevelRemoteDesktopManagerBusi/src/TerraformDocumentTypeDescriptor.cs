/*
 * Describes Terraform documents, passing "tf" and "tfvars" to the base, and shows them embedded.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class TerraformDocumentTypeDescriptor : DocumentTypeDescriptor
    {
        public TerraformDocumentTypeDescriptor()
            : base(DocumentConnectionType.Terraform, "tf", "tfvars")
        {
        }

        public override bool SupportEmbedded => true;
    }
}
