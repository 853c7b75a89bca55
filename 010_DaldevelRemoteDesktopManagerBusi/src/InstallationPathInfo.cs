using System;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Where an outside application that a kind of entry starts is looked for: the option holding its path, its usual
    /// folders and the files that show it is there (several separated by ';').
    /// </summary>
    public class InstallationPathInfo
    {
        public InstallationPathInfo(string name, ConnectionType connectionType, string optionPropertyName, string defaultPaths, string checkFileNames,
            string label, string commandPropertyName, string url, string applicationName, bool includeEnvironmentPathDiscovery)
        {
            Name = name;
            ConnectionType = connectionType;
            OptionPropertyName = optionPropertyName;
            DefaultPaths = Split(defaultPaths);
            CheckFileNames = Split(checkFileNames);
            Label = label;
            CommandPropertyName = commandPropertyName;
            Url = url;
            ApplicationName = applicationName;
            IncludeEnvironmentPathDiscovery = includeEnvironmentPathDiscovery;
        }

        public string ApplicationName { get; }

        public string[] CheckFileNames { get; }

        public string CommandPropertyName { get; }

        public ConnectionType ConnectionType { get; }

        public string[] DefaultPaths { get; }

        public bool IncludeEnvironmentPathDiscovery { get; }

        public string Label { get; }

        public string Name { get; }

        public string OptionPropertyName { get; }

        /// <summary>
        /// The paths set in the options, as written there.
        /// </summary>
        public string[] PathValue => InstallationPathManager.GetPaths(null, this, false, false);

        public string Url { get; }

        private static string[] Split(string value)
        {
            return string.IsNullOrEmpty(value) ? null : value.Split(';', StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
