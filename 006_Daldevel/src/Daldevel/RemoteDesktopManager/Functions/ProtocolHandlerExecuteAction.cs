namespace Daldevel.RemoteDesktopManager.Functions
{
    /// <summary>
    /// What the app does when a button of the entry's overview asks it: copy the entry's concealed custom field.
    /// </summary>
    public enum ProtocolHandlerExecuteAction
    {
        CopyOverviewCustomField1Sensitive,
        CopyOverviewCustomField2Sensitive,
        CopyOverviewCustomField3Sensitive,
        CopyOverviewCustomField4Sensitive,
        CopyOverviewCustomField5Sensitive
    }
}
