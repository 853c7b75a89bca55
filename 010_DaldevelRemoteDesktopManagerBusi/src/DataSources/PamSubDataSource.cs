namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// What a data source offers for privileged access: the advanced PowerShell settings are a Hub's only.
    /// </summary>
    public class PamSubDataSource
    {
        public bool IsAdvancedPowerShellSettingsSupported { get; set; }
    }
}
