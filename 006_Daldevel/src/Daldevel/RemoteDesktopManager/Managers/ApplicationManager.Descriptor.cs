namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The app's descriptor as ApplicationManager.cs gives it (a copy until that file comes into the build).
    /// </summary>
    public static partial class ApplicationManager
    {
        private static ApplicationDescriptor descriptor;

        public static ApplicationDescriptor Descriptor
        {
            get
            {
                if (descriptor != null)
                    return descriptor;
                descriptor = new RemoteDesktopManagerDescriptor();

                return descriptor;
            }
            set => descriptor = value;
        }
    }
}
