namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What a line of an entry's activity log records.
    /// </summary>
    public enum ConnectionLogMessage
    {
        All,
        DataEntryAutoTyping,
        DataEntryCopyConnectionString,
        DataEntryCopyCustomData,
        DataEntryCopyDomain,
        DataEntryCopyOneTimePassword,
        DataEntryCopyPassword,
        DataEntryCopyUserName,
        DataEntrySuppliedLoginCredentials,
        DataEntryTypingMacroExecuted,
        DataEntryViewSensitiveData
    }
}
