/*
 * Defines the host callbacks an AWS synchronizer manager uses to show errors, log silent errors
 * and write debug messages, each taking either a message or an exception.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Entities;
using System;

namespace Daldevel.RemoteDesktopManager.Business.Synchronizers
{
    public interface IAwsSynchronizerManagerExecutionContext
    {
        void LogDebug(Exception ex);
        void LogDebug(string message);
        void LogSilentError(string message);
        void LogSilentError(Exception exception);
        void ShowErrorMessage(string message);
    }
}
