namespace Daldevel.RemoteDesktopManager.Business.AzureVMs
{
    // A resource group of a subscription (Azure Resource Manager).
    public class AzureResourceGroup
    {
        public string Id { get; set; } = string.Empty;

        public string Name { get; set; } = string.Empty;

        public string Location { get; set; } = string.Empty;
    }
}
