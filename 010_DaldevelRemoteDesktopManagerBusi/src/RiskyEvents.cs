namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Whether an entry's risky events (command lines, scripts) run: always, after the user agreed to them, never when
    /// the risk level says so, never; or as the root entry says.
    /// </summary>
    public enum RiskyEvents
    {
        AlwaysExecute,
        AlwaysPrompt,
        UseRiskLevelDefinition,
        AlwaysDisable,
        InheritFromRootConnection
    }
}
