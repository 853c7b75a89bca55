namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Runs a prepared session tool against an entry (or none) and tells how it went.
    /// </summary>
    public abstract class BaseSessionToolRunner
    {
        public abstract ToolExecuteResult Execute(Connection sessionTool, Connection currentConnection);
    }
}
