/*
 * Defines what an Azure authenticator needs from its host: authentication options that may be
 * absent, debug logging of messages or exceptions, and whether MSAL sign-in uses an embedded web
 * view.
 */
using Azure.Core;
using Azure.Identity;
using System;
using RemoteDesktopManager.AzureAuth.Common;
using RemoteDesktopManager.AzureAuth.Dto;
using RemoteDesktopManager.AzureAuth.Providers;
using Microsoft.Identity.Client;

namespace Daldevel.RemoteDesktopManager.Business
{
    public interface IAzureAuthenticatorExecutionContext
    {
        AzureAuthenticationOptions? GetAzureAuthenticationOptions();
        void LogDebug(Exception ex);
        void LogDebug(string message);
        bool UseMsalEmbeddedWebView { get; }
    }
}
