/*
 * Exposes licensing state and actions through IRegistrationService by forwarding every member to
 * static RegistrationManager members, and it holds no state of its own. Reads such as IsTrial or
 * TrialRemainingDays return whatever the manager holds at the moment of the call. The Serial
 * setter writes straight through, so every instance sees the same values.
 */
using System;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    internal class RegistrationService : IRegistrationService
    {
        public bool IsBeta
        {
            get { return RegistrationManager.IsBeta; }
        }

        public bool IsTrial
        {
            get { return RegistrationManager.IsTrial; }
        }

        public string Serial
        {
            get { return RegistrationManager.Serial; }
            // Assigning here changes the manager's static serial, so the new value is seen by
            // every caller of RegistrationManager, not only through this instance.
            set { RegistrationManager.Serial = value; }
        }

        public string ServiceName
        {
            get { return "RegistrationService"; }
        }

        public int TrialRemainingDays
        {
            get { return RegistrationManager.TrialRemainingDays; }
        }

        public DateTime? LicenseExpiration
        {
            get { return RegistrationManager.LicenseExpiration; }
        }

        public void Buy()
        {
            RegistrationManager.Buy();
        }

        public void CheckRegistration(ConnectionEngine engine)
        {
            RegistrationManager.CheckRegistration(engine);
        }

        public string GetExpirationLabel()
        {
            return RegistrationManager.GetExpirationLabel();
        }

        public string GetExpirationLabel(DateTime? date, bool isSubscription)
        {
            return RegistrationManager.GetExpirationLabel(date, isSubscription);
        }

        /// <summary>
        /// The engine defaults to null and is passed on unchanged, so callers may omit it.
        /// </summary>
        public bool IsReady(ConnectionEngine engine = null)
        {
            return RegistrationManager.IsReady(engine);
        }

        public void RequestTrial()
        {
            RegistrationManager.RequestTrial();
        }

        public bool ValidateEnterprise()
        {
            return RegistrationManager.ValidateEnterprise();
        }
    }
}
