namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class GroupConnectionTypeManager
    {
        public static bool LegacyImage { get; private set; }

        /// <summary>
        /// Folders show the image of older versions.
        /// </summary>
        public static void UseLegacyImage()
        {
            LegacyImage = true;
        }
    }
}
