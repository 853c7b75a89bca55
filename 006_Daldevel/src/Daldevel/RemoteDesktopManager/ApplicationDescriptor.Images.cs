using Daldevel.Drawing;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// The app's icons as ApplicationDescriptor.cs declares them (copies until that file comes into the build).
    /// </summary>
    public abstract partial class ApplicationDescriptor
    {
        public abstract Image ApplicationLarge { get; }

        public virtual Image DashboardApplicationLarge
        {
            get { return this.ApplicationLarge; }
        }

        public abstract Image ApplicationSmall { get; }
    }
}
