namespace Daldevel.RemoteManagement.Messaging
{
    /// <summary>
    /// Registers the dispatchers of the remote-management commands at the app's start.
    /// </summary>
    public static class RemoteCommandDispatcherInitializer
    {
        /// <summary>
        /// No remote-management command is part of the app's files, so there is no dispatcher to register.
        /// </summary>
        public static void Initialize()
        {
        }
    }
}
