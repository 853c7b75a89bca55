namespace Daldevel.RemoteDesktopManager.Business
{
    public static class BusinessHelper
    {
        /// <summary>
        /// The value of a property of the object, or of its container property when one is named.
        /// </summary>
        public static object GetProperty(object value, string containerName, string propertyName)
        {
            if (!string.IsNullOrEmpty(containerName))
                value = value.GetType().GetProperty(containerName)?.GetValue(value);

            return value?.GetType().GetProperty(propertyName)?.GetValue(value);
        }
    }
}
