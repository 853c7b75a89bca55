namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The kind of a custom field.
    /// </summary>
    public enum CustomFieldType
    {
        Text,
        Plain,
        Concealed
    }
}
