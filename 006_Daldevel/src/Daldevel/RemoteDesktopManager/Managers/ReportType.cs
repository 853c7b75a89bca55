namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The kinds of reports; a report is also found by the name of its kind.
    /// </summary>
    public enum ReportType
    {
        ConnectionExpiredEntry,
        ConnectionExpiredPassport,
        ConnectionStatus,
        CredentialEntryUsage,
        VPNEntryUsage,
        Connection,
        DataSourceSecurity,
        User,
        UserRepository,
        AssetAccountingOverview,
        AssetOverview,
        ConnectionExpiredWarranty,
        LastUsageLog,
        SoftwareLicense,
        NonDefaultPermission,
        Role,
        DaldevelGatewayPermissions,
        SecurityDashboard,
        AdministratorPermissions,
        SystemPermissions,
        ConnectionsPermissions,
        VaultPermissions
    }
}
