/*
 * Combines the general synchronizer context with the Bitwarden manager context and adds tagging of
 * connections. Members that both bases declare with the same signature, such as ShowErrorMessage
 * and LogDebug(string), are satisfied by one public implementation.
 */
using Daldevel.RemoteDesktopManager.Business.Entities;
using PasswordManagerAccess.Common;
using System.Text.Json;
using System.Text.Json.Nodes;
using Daldevel.RemoteDesktopManager.Business.Importers;
using Daldevel.RemoteDesktopManager.Properties;

namespace Daldevel.RemoteDesktopManager.Business.Synchronizers
{
    public interface IBitwardenSynchronizerExecutionContext : ISynchronizerExecutionContext, IBitwardenManagerExecutionContext
    {
        void AddTag(string tag, Connection connection);
    }
}
