namespace Daldevel.Cloud.ApiWrapper.Models
{
    /// <summary>
    /// A list answer of the cloud API.
    /// </summary>
    public class InfoMultipleDataEntity<T>
    {
        public T[] Data { get; set; }
    }

    /// <summary>
    /// A service (Password Hub...) that the user's cloud account can open.
    /// </summary>
    public class UserService
    {
        public string Url { get; set; }
    }
}
