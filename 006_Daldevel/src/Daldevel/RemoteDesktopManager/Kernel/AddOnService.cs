/*
 * Static encrypt and decrypt calls for add-ons; each one passes its value and add-on ID unchanged
 * to one shared service.
 */
namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The add-on service as the add-ons call it.
    /// </summary>
    public static class AddOnService
    {
        /// <summary>
        /// Created once, when the class is first used, and shared by every add-on call.
        /// </summary>
        private static readonly Services.AddOnService service = new Services.AddOnService();

        public static string Decrypt(string encryptedValue, string addOnID)
        {
            return service.Decrypt(encryptedValue, addOnID);
        }

        public static string Encrypt(string value, string addOnID)
        {
            return service.Encrypt(value, addOnID);
        }
    }
}
