using System;

namespace Daldevel.RemoteDesktopManager.Managers.AddOn
{
    /// <summary>
    /// An add-on that the app registered: its ID and name.
    /// </summary>
    public class AddOnInfo(Guid id, string name)
    {
        public Guid ID => id;

        public string Name => name;
    }
}
