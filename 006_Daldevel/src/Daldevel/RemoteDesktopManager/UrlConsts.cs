namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// The maker's web addresses that the application links to.
    /// </summary>
    public static class UrlConsts
    {
        public const string DALDEVEL_STORE = "https://vendor.example/store";

        public const string DALDEVEL_PORTAL_LICENSES = "https://portal.vendor.example/licenses";
    }
}
