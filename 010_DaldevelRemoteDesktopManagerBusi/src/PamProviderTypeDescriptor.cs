namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// One kind of privileged-account provider: the privileged-account kind whose accounts it keeps.
    /// </summary>
    public class PamProviderTypeDescriptor(PamConnectionType pamType) : PamTypeDescriptor("PamProvider", pamType)
    {
    }
}
