/*
 * Implements IAddOnService by passing add-on name lookups, per-add-on encryption and decryption,
 * and engine support and missing-add-on checks straight to the static AddOnManager. The class
 * holds no state, so every result comes from the manager.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class AddOnService : IAddOnService
    {
        public string ServiceName => "AddOnService";

        public string AddOnName(string addOnID)
        {
            return AddOnManager.AddOnName(addOnID);
        }
        public string Decrypt(string encryptedValue, string addOnID)
        {
            return AddOnManager.Decrypt(encryptedValue, addOnID);
        }

        public string Encrypt(string value, string addOnID)
        {
            return AddOnManager.Encrypt(value, addOnID);
        }

        public bool IsMissingAddOn(ConnectionEngine engine, Connection connection)
        {
            return AddOnManager.IsMissingAddOn(engine, connection);
        }

        public bool IsSupported(ConnectionEngine engine)
        {
            return AddOnManager.IsSupported(engine);
        }
    }
}
