namespace Daldevel.Rdp;

/// <summary>
/// Configures the RDP engine's root logger (WLog) through its environment variables,
/// which the engine reads when it writes a log line.
/// </summary>
public class Log : IDisposable
{
    public enum AppenderType
    {
        Null,
        File,
    }

    private static readonly string[] LevelNames = { "TRACE", "DEBUG", "INFO", "WARN", "ERROR", "FATAL", "OFF" };

    private static readonly Dictionary<string, string> Options = new()
    {
        ["outputfilename"] = "WLOG_FILEAPPENDER_OUTPUT_FILE_NAME",
        ["outputfilepath"] = "WLOG_FILEAPPENDER_OUTPUT_FILE_PATH",
    };

    public uint Level
    {
        set => Environment.SetEnvironmentVariable("WLOG_LEVEL", LevelNames[Math.Min(value, 6)]);
    }

    public void SetAppenderType(AppenderType type)
    {
        Environment.SetEnvironmentVariable("WLOG_APPENDER", type.ToString().ToUpperInvariant());
    }

    public void Configure(string name, string value)
    {
        Environment.SetEnvironmentVariable(Options[name], value);
    }

    public void Dispose()
    {
    }
}
