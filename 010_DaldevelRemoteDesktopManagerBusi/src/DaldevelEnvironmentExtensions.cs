namespace Daldevel.RemoteDesktopManager.Business
{
    public static class DaldevelEnvironmentExtensions
    {
        /// <summary>
        /// The top-level domain of the environment's cloud addresses.
        /// </summary>
        public static string GetCloudDomainSuffix(this DaldevelEnvironment environment)
        {
            return environment == DaldevelEnvironment.Staging ? "xyz" : "com";
        }
    }
}
