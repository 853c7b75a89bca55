namespace Daldevel.RemoteDesktopManager.Managers
{
    public static partial class ApplicationManager
    {
        // The descriptor of ApplicationManager.cs, here until that file comes in (it waits for ConnectionTypeManager).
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
