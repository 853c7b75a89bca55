/*
 * Adds a user identity code to the general synchronizer context for the Lansweeper synchronizer.
 */
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.RemoteDesktopManager.Utils;

namespace Daldevel.RemoteDesktopManager.Business.Synchronizers
{
    public interface ILansweeperSynchronizerExecutionContext : ISynchronizerExecutionContext
    {
        string GetUserIdentityCode();
    }
}
