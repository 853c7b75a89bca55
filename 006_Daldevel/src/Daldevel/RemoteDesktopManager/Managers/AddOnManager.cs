using System;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The session add-ons: each kind of session that an add-on class of the app brings joins the catalogue.
    /// </summary>
    public static class AddOnManager
    {
        public static void Load()
        {
            foreach (var type in typeof(AddOnManager).Assembly.GetTypes().Where(t => typeof(ISessionAddOn).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null))
            {
                ConnectionTypeManager.RegisterAddOn((ISessionAddOn)Activator.CreateInstance(type), true);
            }
        }

        /// <summary>
        /// The kind of session that the add-on of this ID brings, null if none does.
        /// </summary>
        public static AddOnConnectionTypeDescriptor GetAddOnInfo(Guid addOnID)
        {
            return ConnectionTypeManager.Descriptors.OfType<AddOnConnectionTypeDescriptor>().FirstOrDefault(d => d.SessionAddOn.AddOnID == addOnID);
        }
    }
}
