/*
 * Reports whether the connection editor changed the connection.
 */
namespace Daldevel.RemoteDesktopManager.Services
{
    public class ConnectionEditorResult : IConnectionEditorResult
    {
        public bool Edited { get; set; }
    }
}
