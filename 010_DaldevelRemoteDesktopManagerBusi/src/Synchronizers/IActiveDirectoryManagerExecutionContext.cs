/*
 * Defines the host services an Active Directory manager uses. These are error display, logging at
 * several levels, a check of the current debug level, an online check driven by an
 * IsOnlineParameter, and the callback used to validate remote SSL certificates.
 */
using Daldevel.RemoteDesktopManager.Business.Entities;
using Daldevel.RemoteDesktopManager.Business.Importers.KeePass;
using Daldevel.RemoteDesktopManager.Business.Invokables;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Utils;
using System;
using System.DirectoryServices.AccountManagement;
using System.Security.Cryptography.X509Certificates;

namespace Daldevel.RemoteDesktopManager.Business.Synchronizers
{
    public interface IActiveDirectoryManagerExecutionContext
    {
        void ShowErrorMessage(string message);
        void LogSilentError(Exception ex);
        void LogDebug(string message);
        void LogDebug(Exception ex);
        void LogError(Exception ex);
        bool IsDebugLevel(DebugLevel level);
        bool IsOnline(IsOnlineParameter parameter);
        System.Net.Security.RemoteCertificateValidationCallback GetSslCertificateCallback();
    }
}
