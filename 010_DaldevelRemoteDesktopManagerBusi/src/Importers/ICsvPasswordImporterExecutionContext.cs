/*
 * Defines the host services a CSV password importer relies on: showing errors to the user, logging
 * silently or at debug level, and creating empty connections of a given type. The importers in
 * this code skip an entry when CreateConnectionInstance returns null.
 */
using System;

namespace Daldevel.RemoteDesktopManager.Business.Importers
{
    public interface ICsvPasswordImporterExecutionContext
    {
        void ShowErrorMessage(string message);
        void LogSilentError(string message);
        void LogSilentError(Exception exception);
        void LogSilentErrorWithoutErrorHandling(Exception exception);
        void LogDebug(Exception exception);
        void LogDebug(string message);
        Connection CreateConnectionInstance(ConnectionType connectionType);
    }
}
