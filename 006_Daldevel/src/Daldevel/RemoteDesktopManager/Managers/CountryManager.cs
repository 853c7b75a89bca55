/*
 * Builds a country list once, sorted by name, from the specific cultures .NET knows, then looks up
 * codes by name and names by code, ignoring case.
 */
using System.Globalization;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The countries that .NET knows a region for, by name.
    /// </summary>
    public static class CountryManager
    {
        private static SortableBindingList<CountryInfo> countries;

        public static SortableBindingList<CountryInfo> Countries
        {
            get
            {
                // The list is filled on the first read, and later reads return that same list.
                if (countries == null)
                {
                    countries = new SortableBindingList<CountryInfo>();
                    // Several cultures share a region (en-CA and fr-CA both give CA), so grouping
                    // by the two-letter code keeps one entry per country, named from the first
                    // region. Codes not starting with a letter are dropped.
                    countries.AddRange(CultureInfo.GetCultures(CultureTypes.SpecificCultures)
                        .Select(c => new RegionInfo(c.Name))
                        .Where(r => r.TwoLetterISORegionName.Length == 2 && char.IsLetter(r.TwoLetterISORegionName[0]))
                        .GroupBy(r => r.TwoLetterISORegionName)
                        .Select(g => new CountryInfo(g.Key, g.First().EnglishName))
                        .OrderBy(c => c.Name));
                }

                return countries;
            }
        }

        public static string GetCountryCode(string countryName)
        {
            // Unknown names, and unknown codes below, give an empty string rather than null.
            return Countries.FirstOrDefault(c => string.Equals(c.Name, countryName, StringComparison.OrdinalIgnoreCase))?.Code ?? string.Empty;
        }

        public static string GetCountryName(string countryCode)
        {
            return Countries.FirstOrDefault(c => string.Equals(c.Code, countryCode, StringComparison.OrdinalIgnoreCase))?.Name ?? string.Empty;
        }
    }
}
