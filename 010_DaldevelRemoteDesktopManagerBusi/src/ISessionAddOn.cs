using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A kind of session that an add-on brings.
    /// </summary>
    public interface ISessionAddOn
    {
        Guid AddOnID { get; }
    }
}
