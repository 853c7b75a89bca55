using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Services;
using Daldevel.Utils;

namespace Daldevel.RemoteDesktopManager.Managers;

/// <summary>
/// Provides functionality related to managing session tools types
/// </summary>
public static class SessionToolTypeManager
{
    /// <summary>
    /// List of all available descriptors.
    /// </summary>
    private static readonly List<SessionToolConnectionTypeDescriptor> descriptors;

    /// <summary>
    /// Runs once, on first use of the class, so the built-in descriptor list is filled before any
    /// lookup reads it.
    /// </summary>
    static SessionToolTypeManager()
    {
        // The list must exist before Load adds to it.
        descriptors = [];
        Load();
    }
    
    /// <summary>
    /// Retrieves all session tool type descriptors.
    /// </summary>
    /// <returns>An array containing all descriptors.</returns>
    public static SessionToolConnectionTypeDescriptor[] Descriptors
    {
        // Returns a copy, so callers can't add or remove entries in the shared list.
        get { return descriptors.ToArray(); }
    }

    /// <summary>
    /// Looks up with an empty subtype, so the built-in list only matches descriptors whose subtype
    /// is null or empty. Returns false when nothing matches.
    /// </summary>
    public static bool CanExecute(ConnectionEngine engine, SessionToolConnectionType sessionToolConnectionType)
    {
        var descriptor = Find(engine, sessionToolConnectionType, string.Empty);

        return descriptor?.CanExecuteStandalone ?? false;
    }

    /// <summary>
    /// Finds the descriptor matching the specified session type.
    /// </summary>
    /// <param name="engine">The instance of the connection engine associated with this instance.</param>
    /// <param name="sessionToolConnectionType">The type of session tool passed to the executable or script. </param>
    /// <param name="connectionSubType">The subtype of the session passed to the executable or script.</param>
    /// <returns>The matching descriptor, or <c>null</c> if no descriptor matches.</returns>
    public static SessionToolConnectionTypeDescriptor? Find(ConnectionEngine? engine, SessionToolConnectionType sessionToolConnectionType, string connectionSubType)
    {
        // Descriptors already cached on the engine take precedence over the built-in list.
        var descriptor = engine?.Descriptor.FindSessionToolConnectionType(sessionToolConnectionType, connectionSubType);
        if (descriptor is not null)
        {
            return descriptor;
        }

        // The first match in Load order wins, and any later entry with the same type and subtype
        // is never reached.
        foreach (var item in descriptors)
        {
            if (item.ConnectionType != sessionToolConnectionType)
            {
                continue;
            }
            
            // Null and empty subtypes count as equal, and case is ignored, so "Abc" matches "abc".
            if (!StringUtils.NullToEmpty(item.SubType).Equals(StringUtils.NullToEmpty(connectionSubType), StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }
            
            // Each engine gets its own instance, cached so later lookups return that same object.
            // With a null engine, every call creates a fresh instance and nothing is cached.
            var connectionTypeDescriptor = item.NewInstance(engine);
            // The instance is cached under the caller's subtype spelling, not the descriptor's.
            engine?.Descriptor.AddSessionToolConnectionType(sessionToolConnectionType, connectionSubType, connectionTypeDescriptor);
            
            return connectionTypeDescriptor;
        }
        
        return null;
    }
    
    /// <summary>
    /// Retrieves the default connection action for the provided session tool.
    /// </summary>
    /// <param name="connection">The session tool from which the default action is retrieved.</param>
    /// <returns>The default connection action as defined in the session tool options.</returns>
    public static OpenConnectionMode GetDefaultAction(Connection? connection)
    {
        // A null connection gives Run, the same as an unrecognised option value.
        if (connection is null)
        {
            return OpenConnectionMode.Run;
        }

        // The result comes only from the global option. The connection itself only decides the
        // null case.
        switch (OptionManager.Options.DefaultMacroAction)
        {
            case DefaultEntryAction.RunMacro:
                return OpenConnectionMode.Run;
            case DefaultEntryAction.CreateMacroTool:
                return OpenConnectionMode.CreateMacroTool;
            case DefaultEntryAction.EditMacro:
                return OpenConnectionMode.EditMacro;
            case DefaultEntryAction.EditConnectionInformation:
                return OpenConnectionMode.ConnectionProperties;
            default:
                return OpenConnectionMode.Run;
        }
    }
    
    /// <summary>
    /// Retrieves the default visibility setting for the given session tool connection.
    /// </summary>
    /// <param name="engine">The instance of the connection engine associated with this instance.</param>
    /// <param name="sessionToolConnection">The session tool connection instance for which the default visibility is retrieved.</param>
    /// <returns>The default visibility setting for the provided session tool connection.</returns>
    public static MacroScriptToolVisibility GetDefaultVisibility(ConnectionEngine? engine, Connection? sessionToolConnection)
    {
        // A null tool or an unknown type and subtype falls back to Visible.
        if (sessionToolConnection is null)
        {
            return MacroScriptToolVisibility.Visible;
        }
        
        var descriptor = Find(engine, sessionToolConnection.Tools.ConnectionType, sessionToolConnection.Tools.ConnectionSubType);
        
        return descriptor is null ? MacroScriptToolVisibility.Visible : descriptor.DefaultVisibility;
    }

    /// <summary>
    /// Generates a unique identifier string based on a session tool connection type and subtype.
    /// </summary>
    /// <param name="connectionType">The session tool connection type.</param>
    /// <param name="connectionSubType">The sub-type of the session tool connection type.</param>
    /// <returns>A string representation of the constructed unique identifier.</returns>
    public static string GetNameID(SessionToolConnectionType connectionType, string connectionSubType)
    {
        // No separator is added. For example, PowerShell with "X" gives "MacroScriptPowerShellX",
        // and an empty subtype gives "MacroScriptPowerShell".
        return "MacroScript" + connectionType + connectionSubType;
    }

    /// <summary>
    /// Retrieves the type identifier of a given connection.
    /// </summary>
    /// <param name="connection">The connection instance for which the type identifier is being retrieved.</param>
    /// <returns>The type identifier of the connection, or <c>null</c> if the connection is null.</returns>
    public static string? GetTypeID(Connection? connection)
    {
        if (connection is null)
        {
            return null;
        }
        
        return GetTypeID(connection.Tools.ConnectionType, connection.Tools.ConnectionSubType);
    }
    
    /// <summary>
    /// Generates a type ID string by combining the connection type and subtype.
    /// </summary>
    /// <param name="connectionType">The session tool connection type.</param>
    /// <param name="connectionSubType">The sub-type of the session tool connection type.</param>
    /// <returns>A string representing the combined type ID.</returns>
    public static string GetTypeID(SessionToolConnectionType connectionType, string connectionSubType)
    {
        // Null or empty gives just the enum name, e.g. "PowerShell". With "Y" the result is
        // "PowerShellY".
        if (string.IsNullOrEmpty(connectionSubType))
        {
            return connectionType.ToString();
        }

        return connectionType + connectionSubType;
    }

    public static QuickScriptMessage? GetQuickScriptMessage(ConnectionEngine engine, Connection? connection)
    {
        if (connection is null)
        {
            return null;
        }

        // Only MacroTool entries can carry a quick script. Every other type gives null without a
        // descriptor lookup.
        if (connection.ConnectionType != ConnectionType.MacroTool)
        {
            return null;
        }

        var descriptor = Find(engine, connection.Tools.ConnectionType, connection.Tools.ConnectionSubType);
        if (descriptor is null)
        {
            return null;
        }
        
        return descriptor.GetQuickScriptMessage(connection);
    }
    
    /// <summary>
    /// Determines whether the specified connection object is a PowerShell script.
    /// </summary>
    /// <param name="connection">The connection object to evaluate.</param>
    /// <returns><c>true</c> if the connection is a PowerShell script; otherwise, <c>false</c>.</returns>
#pragma warning disable CA1307
    public static bool IsPowerShellScript(Connection? connection) => 
        connection is not null && connection.ConnectionType == ConnectionType.MacroTool && connection.Tools.ConnectionType is SessionToolConnectionType.PowerShell or SessionToolConnectionType.PowerShellLocal;
#pragma warning restore CA1307

    public static bool IsQuickScriptSupported(ConnectionEngine engine, Connection? connection)
    {
        if (connection is null)
        {
            return false;
        }

        if (connection.ConnectionType != ConnectionType.MacroTool)
        {
            return false;
        }

        var descriptor = Find(engine, connection.Tools.ConnectionType, connection.Tools.ConnectionSubType);
        if (descriptor is null)
        {
            return false;
        }

        return descriptor.IsQuickScriptSupported;
    }
    
    /// <summary>
    /// Determines whether the specified session tool should prompt the user to select a host.
    /// </summary>
    /// <param name="sessionTool">The session tool to check for host prompt behavior.</param>
    /// <param name="currentConnection">The connection the session tool is run against, if any.</param>
    /// <returns>
    /// <c>true</c> if the session tool is configured to prompt for a host; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsSessionToolPromptHost(Connection? sessionTool, Connection? currentConnection = null)
    {
        if (sessionTool is null)
        {
            return false;
        }
        
        // An explicit prompt request wins even when a connection is supplied.
        if (sessionTool.Tools.PromptForHost)
        {
            return true;
        }

        // With a connection to run against, the host comes from it, so the remaining rules are
        // skipped.
        if (currentConnection is not null)
        {
            return false;
        }

        if (sessionTool.Tools.AlwaysRequireHost)
        {
            return true;
        }

        // PowerShell tools in OpenSelectedWithHost mode need a host when none is supplied.
        return IsPowerShellScript(sessionTool) && sessionTool.PowerShell.ScriptRunMode == PowerShellScriptRunMode.OpenSelectedWithHost;
    }
    
#pragma warning disable CA1307
    /// <summary>
    /// Checks if the descriptor for the specified session tool connection type and subtype is supported.
    /// </summary>
    /// <param name="engine">The instance of the connection engine associated with this instance.</param>
    /// <param name="connection">The tool connection whose type and subtype are checked.</param>
    /// <returns>
    /// True if a descriptor is found and that descriptor is supported; otherwise, false.
    /// </returns>
    public static bool IsSupported(ConnectionEngine engine, ToolConnection connection)
    {
        var descriptor = Find(engine, connection.ConnectionType, connection.ConnectionSubType);
        
        // The descriptor must both exist and pass SupportManager.
        return descriptor is not null && 
               SupportManager.IsSupported(descriptor);
    }
    
    /// <summary>
    /// Checks if a descriptor exists for the specified session tool connection type and subtype.
    /// </summary>
    /// <param name="engine">The instance of the connection engine associated with this instance.</param>
    /// <param name="type">The session tool connection type.</param>
    /// <param name="subType">The sub-type of the session tool connection type.</param>
    /// <returns>
    /// True if a descriptor is found; otherwise, false.
    /// </returns>
    public static bool IsSupported(ConnectionEngine engine, SessionToolConnectionType type, string subType)
    {
        // Checks existence only. SupportManager is not consulted, unlike the ToolConnection
        // overload.
        return Find(engine, type, subType) is not null;
    }
#pragma warning restore CA1307

    /// <summary>
    /// Prepares the specified session tool for execution by replacing variables
    /// and updating connection-specific details.
    /// </summary>
    /// <param name="engine">The instance of the connection engine associated with this instance.</param>
    /// <param name="sessionTool">The session tool to be prepared.</param>
    /// <param name="connection">The connection containing updated user credentials and other details.</param>
    /// <returns>
    /// A configured instance of the session tool connection, or <c>null</c> if the connection cannot be prepared.
    /// </returns>
    public static Connection? Prepare(ConnectionEngine? engine, Connection? sessionTool, Connection? connection)
    {
        // engine.Context is read below with no null check of its own, so that read depends on this
        // call. It runs even when sessionTool is null.
        EngineCurrencyManager.AssertNotNull(ref engine);
        
        if (sessionTool is null)
        {
            return null;
        }

        // Captured from the original before the text round trip and restored onto the rebuilt
        // object afterwards. sessionTool itself is never changed by the replacement.
        var subData = new ConnectionSubData(sessionTool);
        var output = SerializationManager.SaveObjectToString(sessionTool);

        // Replacement works on the serialized text, so every serialized field is affected. The
        // connection's values go in first, with send-key passwords always allowed.
        output = VariableManager.ReplaceVariables(engine, output, connection, allowSendKeyPassword: true);
            
        if (sessionTool.TempConnectionData.ParentLegacy is not null)
        {
            // Second pass, for ParentLegacy tools only, resolves the tool's own variables. Tokens
            // already replaced by the first pass keep the connection's values. Here send-key
            // passwords follow the engine context.
            output = VariableManager.ReplaceVariables(engine, output, sessionTool, allowSendKeyPassword: engine.Context.AllowSendKeyPassword);
        }

        // Null if the replaced text no longer deserializes into a Connection.
        var finalObject = SerializationManager.LoadObjectFromString<Connection>(output);
        if (finalObject is null)
        {
            return null;
        }

        subData.Restore(finalObject);
        // Credentials are copied straight from the connection and overwrite whatever replacement
        // left in the tool.
        if (connection is not null)
        {
            finalObject.Tools.UserName = connection.Tools.UserName;
            finalObject.Tools.Domain = connection.Tools.Domain;
            finalObject.Tools.Password = connection.Tools.Password;
        }

        if (sessionTool.TempConnectionData.ParentLegacy is not null)
        {
            // Keeps the result tied to the original tool's ID when ParentLegacy is set.
            finalObject.ID = sessionTool.ID;
        }

        return finalObject;
    }
    
    /// <summary>
    /// Executes a session tool with the provided connection and associated metadata.
    /// </summary>
    /// <param name="engine">The instance of the connection engine associated with this instance.</param>
    /// <param name="sessionTool">The session tool to be executed.</param>
    /// <param name="currentConnection">The active connection to be used for executing the session tool.</param>
    /// <param name="runner">The runner to use; when <c>null</c>, one is created from the matching descriptor.</param>
    /// <returns>
    /// An instance of <see cref="ToolExecuteResult"/> containing the execution results, including
    /// information about the output, exit code, and whether the execution timed out.
    /// Returns null if the preparation of the session tool or its execution fails.
    /// </returns>
    public static ToolExecuteResult? Run(ConnectionEngine engine, Connection sessionTool, Connection? currentConnection, BaseSessionToolRunner? runner = null)
    {
        // A supplied runner is used as is. Otherwise the runner comes from the matching
        // descriptor, and no descriptor gives null.
        runner ??= Find(engine, sessionTool.Tools.ConnectionType, sessionTool.Tools.ConnectionSubType)?.CreateRunner();
        
        if (runner is null)
        {
            return null;
        }
#pragma warning disable CA1307
        // sessionTool is passed as given. Prepare is not called here.
        return runner.Execute(sessionTool, currentConnection);
#pragma warning restore CA1307
    }

    /// <summary>
    /// Loads all session tool type descriptors.
    /// </summary>
    private static void Load()
    {
        // Order matters because Find returns the first descriptor with a matching type and
        // subtype.
        descriptors.Add(new CommandLineSessionToolConnectionTypeDescriptor());
        descriptors.Add(new TemplateSessionToolConnectionTypeDescriptor());
        descriptors.Add(new PSExecSessionToolConnectionTypeDescriptor());
        descriptors.Add(new PowerShellSessionToolConnectionTypeDescriptor());
        descriptors.Add(new PowerShellLocalSessionToolConnectionTypeDescriptor());
        descriptors.Add(new VBScriptSessionToolConnectionTypeDescriptor());
        descriptors.Add(new MacroSessionToolConnectionTypeDescriptor());
        descriptors.Add(new JitbitMarcoRecorderSessionToolConnectionTypeDescriptor());
        descriptors.Add(new AutoITSessionToolConnectionTypeDescriptor());
        descriptors.Add(new AutoHotKeySessionToolConnectionTypeDescriptor());
        descriptors.Add(new WaspSessionToolConnectionTypeDescriptor());
        descriptors.Add(new WMISessionToolConnectionTypeDescriptor());
        descriptors.Add(new DatabaseQuerySessionToolConnectionTypeDescriptor());
        descriptors.Add(new AppleScriptSessionToolConnectionTypeDescriptor());
        descriptors.Add(new SSHCommandLineSessionToolConnectionTypeDescriptor());
    }
}
