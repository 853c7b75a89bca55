namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// An object that completes itself once it is read back from its saved form.
    /// </summary>
    public interface ISerializationEvents
    {
        void AfterDeserialization();
    }
}
