namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A checkout of a privileged account: who asked and where the request stands.
    /// </summary>
    public class PamCheckout
    {
        public string UserName { get; set; }

        public PamCheckoutStatus Status { get; set; }
    }
}
