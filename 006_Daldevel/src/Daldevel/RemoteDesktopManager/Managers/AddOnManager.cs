using System;
using System.Collections.Generic;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers.AddOn;
using RemoteDesktopManager.AddOn;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The add-ons that the app creates: the kinds of session they bring join the catalogue, their kinds of VPN join
    /// VPNManager's. The add-ons keep the secrets of their settings encrypted.
    /// </summary>
    public static class AddOnManager
    {
        private static readonly List<AddOnInfo> addOns = new List<AddOnInfo>();
        private static bool loaded;

        /// <summary>
        /// Creates the add-ons, once: the app's start runs it, and ConnectionTypeManager's catalogue when it is made.
        /// </summary>
        public static void Load()
        {
            if (loaded)
                return;

            loaded = true;
            foreach (var sessionAddOn in new ISessionAddOn[] { new NoMachineAddOn(), new AzureStorageExplorerAddOn(), new VMwareVmrcAddOn() })
            {
                ConnectionTypeManager.RegisterAddOn(sessionAddOn, true);
                addOns.Add(new AddOnInfo(sessionAddOn.AddOnID, sessionAddOn.Name));
            }

            foreach (var vpnAddOn in new IVPNAddOn[] { new OpenVPNAddOn(), new ViscosityAddOn(), new TheGreenBowVPNAddOn() })
            {
                VPNManager.RegisterAddOn(vpnAddOn, true);
                addOns.Add(new AddOnInfo(vpnAddOn.AddOnID, vpnAddOn.Name));
            }
        }

        public static string AddOnName(string addOnID)
        {
            return addOns.Find(a => Guid.TryParse(addOnID, out var id) && a.ID == id)?.Name ?? string.Empty;
        }

        /// <summary>
        /// A secret of an add-on's settings, encrypted under the app's key with the add-on's ID as salt.
        /// </summary>
        public static string Encrypt(string value, string addOnID)
        {
            return string.IsNullOrEmpty(value) ? value : UnsafeEncryptionManager.EncryptWithSalt(value, UnsafeEncryptionManager.GetKey(), addOnID);
        }

        public static string Decrypt(string encryptedValue, string addOnID)
        {
            return string.IsNullOrEmpty(encryptedValue) ? encryptedValue : UnsafeEncryptionManager.DecryptWithSalt(encryptedValue, UnsafeEncryptionManager.GetKey(), addOnID);
        }

        /// <summary>
        /// The entry's session or VPN is of an add-on that the app does not have.
        /// </summary>
        public static bool IsMissingAddOn(ConnectionEngine engine, Connection connection)
        {
            return (connection.ConnectionType == ConnectionType.AddOn && ConnectionTypeManager.Find(engine, ConnectionType.AddOn, connection.ConnectionSubType) == null)
                || (connection.VPN.Application == VPNApplication.AddOn && VPNManager.Find(engine, VPNApplication.AddOn, connection.VPN.ApplicationSubType) == null);
        }

        /// <summary>
        /// Every edition here runs add-ons.
        /// </summary>
        public static bool IsSupported(ConnectionEngine engine)
        {
            return true;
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
