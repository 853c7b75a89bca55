using Daldevel.Drawing;
using Daldevel.Resources;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// The app's icons as RemoteDesktopManagerDescriptor.cs gives them (copies until that file comes into the build).
    /// </summary>
    public partial class RemoteDesktopManagerDescriptor : ApplicationDescriptor
    {
        public override Image ApplicationLarge
        {
            get { return ImageResources.ApplicationLarge; }
        }

        public override Image ApplicationSmall
        {
            get { return ImageResources.ApplicationSmall; }
        }
    }
}
