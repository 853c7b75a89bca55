namespace Daldevel.Utils
{
    public static class ReflectionUtils
    {
        /// <summary>
        /// The value of the named property of an object; null when it has none of that name.
        /// </summary>
        public static object GetPropertyValue(object value, string propertyName)
        {
            return value?.GetType().GetProperty(propertyName)?.GetValue(value);
        }

        public static void SetPropertyValue(object value, string propertyName, object propertyValue)
        {
            value.GetType().GetProperty(propertyName).SetValue(value, propertyValue);
        }
    }
}
