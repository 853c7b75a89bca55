/*
 * Exposes country lookups, name to code and code to name, by forwarding each call to the static
 * CountryManager, so every instance reads the same shared data.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class CountryService : ICountryService, IService
    {
        /// <summary>
        /// Expression-bodied, so each read returns whatever list CountryManager holds at that
        /// moment.
        /// </summary>
        public SortableBindingList<CountryInfo> Countries => CountryManager.Countries;
        public string ServiceName => "CountryService";

        public string GetCountryCode(string countryName)
        {
            return CountryManager.GetCountryCode(countryName);
        }

        public string GetCountryName(string countryCode)
        {
            return CountryManager.GetCountryName(countryCode);
        }
    }
}
