namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A country: its two-letter ISO code and its English name.
    /// </summary>
    public class CountryInfo
    {
        public CountryInfo(string code, string name)
        {
            Code = code;
            Name = name;
        }

        public string Code { get; }

        public string Name { get; }
    }
}
