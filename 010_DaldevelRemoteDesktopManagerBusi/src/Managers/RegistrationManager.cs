using System;

namespace Daldevel.RemoteDesktopManager.Business.Managers
{
    /// <summary>
    /// The licence as the business library sees it: the serial and data source that the app's RegistrationManager holds.
    /// </summary>
    public static class RegistrationManager
    {
        public static Guid LicenseDatasourceID
        {
            get => RemoteDesktopManager.Managers.RegistrationManager.LicenseDatasourceID;
            set => RemoteDesktopManager.Managers.RegistrationManager.LicenseDatasourceID = value;
        }

        public static string Serial
        {
            get => RemoteDesktopManager.Managers.RegistrationManager.Serial;
            set => RemoteDesktopManager.Managers.RegistrationManager.Serial = value;
        }
    }
}
