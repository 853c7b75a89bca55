/*
 * Defines the host callbacks for Bitwarden access: error display, a folder list for a vault and
 * credential mode, a device identifier, logging, and showing or hiding a wait indicator.
 */
using System;

namespace Daldevel.RemoteDesktopManager.Business.Synchronizers
{
    public interface IBitwardenManagerExecutionContext
    {
        void ShowErrorMessage(string message);
        public string[] GetFolders(BitwardenCredentialMode credentialMode, bool isInitialized, PasswordManagerAccess.Bitwarden.Vault vault);
        public string GetBitwardenDeviceId();
        public void LogDebug(string message);
        public void LogError(System.Exception ex);
        void ShowWaitProgress(string message);
        void HideWaitProgress();
    }
}
