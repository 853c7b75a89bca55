using Newtonsoft.Json;

namespace Daldevel.RemoteDesktopManager.Business.Managers
{
    /// <summary>
    /// Saves the app's objects as JSON and reads them back (empty values left out).
    /// </summary>
    public static class JsonManager
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

        public static T LoadObjectFromString<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        /// <summary>
        /// The object as JSON; with excludeThenResolveSensitives, an entry's sensitive data is left out of the JSON
        /// (and stays on the entry).
        /// </summary>
        public static string SaveObjectToString(object data, bool excludeThenResolveSensitives = true)
        {
            var information = (data as Connection)?.MetaInformation;
            var sensitive = excludeThenResolveSensitives && information?.CustomField1Hidden == true ? information.CustomField1Value : null;
            if (sensitive != null)
                information.CustomField1Value = null;

            try
            {
                return JsonConvert.SerializeObject(data, settings);
            }
            finally
            {
                if (sensitive != null)
                    information.CustomField1Value = sensitive;
            }
        }
    }
}
