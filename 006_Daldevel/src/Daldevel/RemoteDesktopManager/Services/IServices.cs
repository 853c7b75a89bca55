using System;
using System.IO;

namespace Daldevel.RemoteDesktopManager.Services
{
    public interface IFileService
    {
        IFileSystemWatcher CreateFileSystemWatcher();
    }

    public interface IFileSystemWatcher
    {
        event FileSystemEventHandler Changed;

        bool EnableRaisingEvents { get; set; }

        string Filter { get; set; }

        TimeSpan Latency { get; set; }

        NotifyFilters NotifyFilter { get; set; }

        string Path { get; set; }
    }

    public interface ILocalizationService
    {
    }

    public interface ILocalLogService
    {
    }

    public interface IOptionService
    {
    }

    public interface IProxyService
    {
    }

    public interface ITerminalScriptService
    {
    }
}
