/*
 * Builds a plain-text diagnostic block for error reports: a header, then version, OS, data source,
 * entry count, offline state and option file, one per line.
 */
using System;
using System.Text;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The diagnostic of the application for an error report, as the managers call it.
    /// </summary>
    public static class DiagnosticService
    {
        public static string CreateDiagnosticReport(ConnectionEngine engine)
        {
            var report = new StringBuilder();
            report.AppendLine("========== DIAGNOSTIC ==========");
            report.AppendLine($"Version: {ApplicationManager.Version}");
            report.AppendLine($"OS: {SystemService.OSInfo}");
            // With a null engine or data source, the name and type are blank, giving "Data source:
            // ()".
            report.AppendLine($"Data source: {engine?.DataSource?.Name} ({engine?.DataSource?.DataSourceType})");
            // A null engine gives 0 here and false on the next line.
            report.AppendLine($"Entries: {engine?.Connections.Count ?? 0}");
            report.AppendLine($"Offline: {engine?.IsOffline ?? false}");
            report.AppendLine($"Options: {FileManager.CurrentOptionFileName}");
            return report.ToString();
        }
    }
}
