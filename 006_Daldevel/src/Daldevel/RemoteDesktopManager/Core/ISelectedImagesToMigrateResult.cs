using System.Collections.Generic;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Core
{
    /// <summary>
    /// What the user chose in the dialog that migrates custom images: the folder of the system vault they go to and,
    /// when the user picks them, the images.
    /// </summary>
    public interface ISelectedImagesToMigrateResult
    {
        bool Canceled { get; }

        string Folder { get; }

        List<CustomImageInfo> Images { get; }
    }
}
