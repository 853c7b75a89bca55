/*
 * Classifies exceptions and decides how the application reacts to each one. HandleError tests an
 * exception in a fixed order, using IsException, IsSQLException and AsException to search its
 * InnerException chain and any AggregateException children. Each match is ignored, logged, shown
 * to the user, or sent to ProcessConnectionException or ProcessSchemaException.
 * ProcessConnectionException picks between going offline, prompting the user and marking the
 * engine not ready, and it sets IsReady and UserCancelled as it goes. BuildErrorDetails and
 * GetErrorReportContent build the text for error reports from the exception and from application
 * and environment state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.Utils;
using Microsoft.Data.SqlClient;
using ArgumentException = System.ArgumentException;
using FileNotFoundException = System.IO.FileNotFoundException;
using InvalidOperationException = System.InvalidOperationException;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Static, so isHandlingError is shared by every caller in the process.
    /// </summary>
    public static class ErrorManager
    {
        /// <summary>
        /// Set only while HandleError runs, so that a nested call made while an exception is being
        /// handled returns at once instead of recursing.
        /// </summary>
        private static bool isHandlingError = false;

        /// <summary>
        /// Searches the same way as IsException but returns the matching instance, or null when
        /// nothing matches, so callers can read type-specific properties such as
        /// GetGoOfflineException.DisablePrompt or the mismatched user names.
        /// </summary>
        public static T AsException<T>(Exception exception, params string[] messages) where T : Exception
        {
            if (exception == null)
            {
                return null;
            }

            // With no filter messages, a type match alone is enough.
            if (exception is T found && ArrayUtils.IsNullOrEmpty(messages))
            {
                return found;
            }

            // With messages, the exception's Message must contain at least one non-empty entry;
            // empty entries never match. A type match whose message fails the filter falls through
            // and the search goes on into inner exceptions.
            if (exception is T e && messages != null && messages.Any(message => !string.IsNullOrEmpty(message) && e.Message.Contains(message)))
            {
                return e;
            }

            // A non-aggregate exception continues down its single InnerException chain, which ends
            // with null at the bottom.
            if (!(exception is AggregateException aggregateException))
            {
                return AsException<T>(exception.InnerException, messages);
            }

            // An AggregateException fans out to each child in order and returns the first child
            // (depth first) that yields a match.
            foreach (var innerException in aggregateException.InnerExceptions)
            {
                if (AsException<T>(innerException, messages) is T innerE)
                {
                    return innerE;
                }
            }

            return null;
        }

    /// <summary>
        /// Build the error informations.
        /// </summary>
        public static string BuildErrorDetails(Exception exception, string extraMessage = null)
        {
            // Sections are appended in a fixed order: URL, then type/message/stack, then extra
            // text, then inner and aggregate exceptions.
            string str = string.Empty;

            // The response URL is added only when the WebException actually received a response.
            if (exception is WebException webException && webException.Response != null)
            {
                str += $"Url: {webException.Response.ResponseUri}" + "\r\n\r\n";
            }


            str += String.Format(
                "{0} - {1}\r\n\r\n{2}",
                exception.GetType().Name,
                exception.Message,
                LogManager.ExtendedStackTrace(exception));

            // extraMessage appears only at the top level, because the recursive calls below pass
            // none.
            if (!String.IsNullOrEmpty(extraMessage))
            {
                str += String.Format(
                  "\r\n\r\nExtra: {0}",
                  extraMessage
                 );
            }


            // Recursion puts each nested exception under its own separator. For example, A
            // wrapping B wrapping C gives A's block, INNER, B's block, INNER, C's block.
            if (exception.InnerException != null)
            {
                str += "\r\n\r\n------------------- INNER -----------------------\r\n\r\n" + BuildErrorDetails(exception.InnerException);
            }

            // Each child of an AggregateException is written out in full, with its own inner
            // chain, after the InnerException section.
            if (exception is AggregateException aggregateException)
            {
                foreach (var innerException in aggregateException.InnerExceptions)
                {
                    str += "\r\n\r\n------------------- AGGREGATE -----------------------\r\n\r\n" + BuildErrorDetails(innerException);
                }
            }

            return str;
        }

        /// <summary>
        /// content is the caller's report body. It is placed at the end of an environment header,
        /// followed by optional details and an optional diagnostic report.
        /// </summary>
        public static string GetErrorReportContent(string content, bool includeDiagnostic, string details = null)
        {
            string dataSource = string.Empty;
            string dataPath = string.Empty;
            string tenant = string.Empty;
            string expiration = string.Empty;

            // Data source, path and expiration fields stay empty strings when no data source is
            // loaded, so the header still formats.
            var engine = ConnectionManager.DataSource;
            if (engine != null)
            {
                dataSource = engine.DataSourceType.ToString();
                dataPath = engine.GetErrorMessageInformation();

                // The newline is added only when there is text, so an empty path leaves no blank
                // line in the header.
                if (!String.IsNullOrEmpty(dataPath))
                {
                    dataPath += "\r\n";
                }

                // An expiration line is written only for an enterprise data source that has a
                // license expiration value.
                if (engine.IsEnterpriseDataSource)
                {
                    if (RegistrationManager.LicenseExpiration is DateTime _)
                    {
                        expiration = $"{RegistrationManager.GetExpirationLabel()}\r\n";
                    }
                }
            }

            // The placeholders are not in order: {11} is the caller's content and {12} to {14} are
            // Dpi, path and proxy. Because this is a verbatim string, its line breaks and the
            // leading spaces of each continuation line are part of the output.
            content = String.Format(
                @"Data source type: {0}
                {1}{2}{3}{4}Culture: {5}
                OS: {6}
                {7} / {8}
                Dpi: {12}%
                Installation path: {13}
                In Terminal Services: {10}
                Proxy: {14}
                Opened connection: {9}

                {11}",
            dataSource,
            dataPath,
            string.Empty,
            tenant,
            expiration,
            Application.CurrentCulture.Name,
            SystemService.OSInfo,
            ApplicationManager.RunningSinceText,
            ApplicationManager.MemoryUsageText,
            EmbeddedViewService.ConnectionCount,
            SystemUtils.IsRunningInTerminalServices.ToString().ToLower(),
            content,
            DpiManager.ScalePercent,
            FileManager.ApplicationDirectory,
            OptionManager.Options.DefaultProxy.ProxySettingType.ToString()
        );

            // The details block starts straight after the content, with no extra line break before
            // the separator.
            if (!String.IsNullOrEmpty(details))
            {
                content += "========== DETAILS ========== \r\n\r\n" + details;
            }

            // The diagnostic report is given the engine from ConnectionManager.DataSource, or null
            // when there is none.
            if (includeDiagnostic)
            {
                content += "\r\n\r\n" + DiagnosticService.CreateDiagnosticReport(engine?.Engine);
            }

            return content;
        }

        /// <summary>
        /// Process and handle unknown exception type.
        /// </summary>
        public static bool HandleError(Exception exception, bool showPrompt = true)
        {
            // True means handled. A call made while another is in progress reports the exception
            // as handled without looking at it.
            if (isHandlingError)
            {
                return true;
            }

            // The engine is read once here and reused by the SQL, cancel and Azure AD branches
            // further down.
            var engine = EngineCurrencyManager.DataSourceEngine;

            // The flag is cleared in the finally block, so every return path, and any exception
            // thrown by a handler, resets it.
            isHandlingError = true;

            try
            {
                // Special cases run first: certificate, socket and kerberos failures must be
                // caught before the generic checks below.
                if (HandleSpecialCases(exception, showPrompt))
                {
                    return true;
                }

                //Ignored
                if (IsException<ThreadAbortException>(exception))
                {
                    return true;
                }

                //Ignored
                if (IsException<ObjectDisposedException>(exception))
                {
                    //Yes sometimes we catch passing by object that are laready been disposed after thread invoke, so they are actually fine.
                    LogManager.LogDebug(exception);
                    return true;
                }


                // FileNotFoundException is accepted here only when its message contains "Proxy";
                // other missing-file cases go on to later checks.
                if (IsException<FileNotFoundException>(exception, "Proxy"))
                {
                    LogManager.LogDebug(exception);
                    UIService.ShowErrorMessage(exception.Message);
                    return true;
                }
                if (IsException<Exception>(exception, "Current license or ESXi version prohibits execution of the requested operation."))
                {
                    LogManager.LogDebug(exception);
                    UIService.ShowErrorMessage(exception.Message);
                    return true;
                }

                if (IsException<RDMSLoginException>(exception))
                {
                    LogManager.LogDebug(exception);
                    UIService.ShowErrorMessage(exception.Message);
                    return true;
                }
                // Any one of these fragments in a WebException's message counts as a network
                // failure that triggers an offline attempt.
                if (IsException<WebException>(exception,
                    "The remote name could not be resolved:",
                    "Error: NameResolutionFailure",
                    "Error: ConnectFailure (Network is unreachable)",
                    "Unable to connect to the remote server",
                    "Unexpected exception")
                )
                {
                    LogManager.LogDebug(exception);
                    // Wrapping the error in TryGoOfflineException makes ProcessConnectionException
                    // still show its offline prompt, and keeps it from being read as a user
                    // cancel.
                    exception = new TryGoOfflineException(exception.Message, exception);
                    ProcessConnectionException(EngineCurrencyManager.DataSourceEngine, exception, null, false, true);
                    return true;
                }

                // Missing framework assemblies, and any MissingMethodException, are reported as a
                // framework version requirement instead of being reported as a crash.
                if (IsException<WebException>(exception, "'System.Core") ||
                    IsException<FileNotFoundException>(exception, "'System.Core") ||
                    IsException<MissingMethodException>(exception))
                {
                    LogManager.LogDebug(exception);
                    UIService.ShowErrorMessage(String.Format(MsgResources.ApplicationRequiredDotNetFrameworkX, "4.7"), true);
                    return true;
                }

                // See https://stackoverflow.com/questions/1645350/invalidcomobjectexception-when-fast-clicking-mouse-or-opening-forms-repeatedly
                if (IsException<InvalidComObjectException>(exception, "COM object that has been separated from its underlying RCW cannot be used"))
                {
                    return true;
                }

                // The same user-cancel Win32Exception is matched through its message, which
                // changes with the system language, so each translation needs its own check.
                if (IsException<Win32Exception>(exception, "The operation was canceled by the user"))
                {
                    return true; //Ignored
                }

                if (IsException<Win32Exception>(exception, "De bewerking is geannuleerd door de gebruiker"))
                {
                    return true; //Ignored
                }

                if (IsException<Win32Exception>(exception, "L’opération a été annulée par l’utilisateur"))
                {
                    return true; //Ignored
                }

                if (IsException<Win32Exception>(exception, "A operação foi cancelada pelo usuário"))
                {
                    return true; //Ignored
                }

                if (IsException<Win32Exception>(exception, "Operasjonen ble avbrutt av brukeren"))
                {
                    return true; //Ignored
                }

                if (IsException<Win32Exception>(exception, "El usuario ha cancelado la operación"))
                {
                    return true; //Ignored
                }

                if (IsException<Win32Exception>(exception, "Der Vorgang wurde durch den Benutzer abgebrochen"))
                {
                    return true; //Ignored
                }

                // Avoid crash from WameClientNative.dll
                if (IsException<AccessViolationException>(exception, "Attempted to read or write protected memory") ||
                   IsException<AccessViolationException>(exception, "Es wurde versucht, im geschützten Speicher zu lesen oder zu schreiben.") ||
                   IsException<AccessViolationException>(exception, "Tentative de lecture ou d'écriture de mémoire protégée.")
                )
                {
                    // Logged without going back through error handling, which would reenter
                    // HandleError.
                    LogManager.LogSilentErrorWithoutErrorHandling(exception);
                    return true;
                }

                if (IsException<FileNotFoundException>(exception, "'System.Data.SqlServerCe"))
                {
                    return true;
                }

                if (IsException<SEHException>(exception, "External component has thrown an exception"))
                {
                    LogManager.LogSilentErrorWithoutErrorHandling(exception);
                    return true;
                }

                if (IsException<FileNotFoundException>(exception, "Microsoft.Web.Administration"))
                {
                    LogManager.LogDebug(exception);
                    UIService.ShowErrorMessage(MsgResources.IISMustBeInstalledToAccessThisFeature);
                    return true;
                }

                // Connection-type SQL failures are logged and shown with a message about database
                // access, and are not counted as schema problems.
                if (IsSqlConnectionTypeException(exception))
                {
                    LogManager.LogSilentErrorWithoutErrorHandling(exception);
                    ProcessConnectionException(engine, exception, MsgResources.UnableToAccessDatabaseCheckVPN);
                    return true;
                }

                if (IsException<UserCancelConnectionException>(exception))
                {
                    ProcessConnectionException(engine, exception, null, false, true);
                    return true;
                }

                if (IsException<FileNotFoundException>(exception, "System.Management.Automation"))
                {
                    LogManager.LogDebug(exception);
                    UIService.ShowRequiredInstall(
                        MsgResources.PleaseInstallPowerShell,
                        "https://www.microsoft.com/en-us/download/confirmation.aspx?id=54616", ImageResources.SessionPowerShellLarge);
                    return true;
                }

                if (IsException<Exception>(exception, "Windows Platform FIPS"))
                {
                    LogManager.LogDebug(exception);
                    UIService.ShowErrorMessage(MsgResources.FIPSMustBeEnabled);
                    return true;
                }

                if (IsException<FileNotFoundException>(exception, "Could not load file or assembly 'VMware.Vim"))
                {
                    LogManager.LogDebug(exception);
                    UIService.ShowErrorMessage(MsgResources.PleaseInstallVMwareVSpherePowerCLI);
                    return true;
                }

                if (IsException<InvalidCastException>(exception, "cannot be cast to [B]") || IsException<InvalidCastException>(exception, "Unable to cast object of type 'RemoteDesktopManager.AddOn."))
                {
                    LogManager.LogDebug(exception);
                    UIService.ShowErrorMessage("This add-on is installed twice. Please delete the file installed in the application folder to resolve the conflict:\r\n\r\n" + exception.Message);
                    return true;
                }

                //Check the last error message found here https://stackoverflow.com/questions/12130544/how-to-fix-illegal-operation-attempted-on-a-registry-key-that-has-been-marked-f
                if (IsException<COMException>(exception, "Illegal operation attempted on a registry key that has been marked for deletion"))
                {
                    LogManager.LogDebug(exception);
                    UIService.ShowErrorMessage(MsgResources.UnableToCompleteOperationPendingRestart);
                    return true;
                }

                if (IsException<InvalidOperationException>(exception, "Process has exited"))
                {
                    LogManager.LogDebug(exception);
                   // Process has exited, so the requested information is not available.
                   return true;
                }

                //The repository base is corrupted
                if (IsSQLException(exception, 208, 515, 547, 2627, 8152))
                {
                    // These SQL error numbers are sent to the schema error dialog for the current
                    // data source, not to connection handling.
                    LogManager.LogSilentErrorWithoutErrorHandling(exception);
                    ProcessSchemaException(ConnectionManager.DataSource, exception);
                    return true;
                }

                //Problem of connection...
                if (IsException<SqlException>(exception) || IsException<InvalidOperationException>(exception, "Timeout expired"))
                {
                    // A SqlException not matched above is treated as a connection problem, with
                    // prompting allowed.
                    ProcessConnectionException(engine, exception, null, false, true);
                    return true;
                }

                if (IsException<Exception>(exception, "AADSTS"))
                {
                    // Messages containing "AADSTS" are passed with largeMode true, unlike the
                    // other connection cases.
                    ProcessConnectionException(engine, exception, null, true, true);
                    return true;
                }

                if (IsException<NoInternetException>(exception))
                {
                    LogManager.LogDebug(exception);
                    UIService.ShowErrorMessage(MsgResources.NoInternetDetected);
                    return true;
                }


                //Specifics cases when we want to display them on the UI, but without reporting
                if (IsException<UserSecurityConnectionException>(exception))
                {
                    LogManager.LogDebug(exception);
                    UIService.ShowErrorMessage(exception.Message);
                    return true;
                }

                // The last filter: an exception whose own stack trace has no application frames is
                // only logged silently.
                if (!StackContainsApplicationCode(exception))
                {
                    LogManager.LogSilentErrorWithoutErrorHandling(exception);
                    return true;
                }

                // False tells the caller that no rule applied and the exception still needs
                // reporting.
                return false;
            }
            finally
            {
                // Runs even on early returns, so the next exception is not skipped by mistake.
                isHandlingError = false;
            }
        }

        /// <summary>
        /// Will loop exception and inner exception to find the specified type and if specified will be filtered with a specific message
        /// </summary>
        public static bool IsException<T>(Exception exception, params string[] messages) where T : Exception
        {
            // Example: a WebException whose InnerException is a SocketException, tested for
            // SocketException with no messages. The outer one is neither a match nor an aggregate,
            // so the search recurses into the inner one and returns true.
            if (exception == null)
            {
                return false;
            }

            if (exception is T && ArrayUtils.IsNullOrEmpty(messages))
            {
                return true;
            }

            // A match needs both the type and a message containing one of the non-empty filter
            // strings.
            if (exception is T e && messages != null && messages.Any(message => !string.IsNullOrEmpty(message) && e.Message.Contains(message)))
            {
                return true;
            }

            // Non-aggregates follow only InnerException. Aggregates are searched through
            // InnerExceptions instead.
            if (!(exception is AggregateException aggregateException))
            {
                return IsException<T>(exception.InnerException, messages);
            }

            // Returns true as soon as any child subtree matches; false only when every child
            // fails.
            foreach (var innerException in aggregateException.InnerExceptions)
            {
                if (IsException<T>(innerException, messages))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The message fragments come in several languages because SqlException text depends on the
        /// client's language. Any single fragment anywhere in the chain is enough.
        /// </summary>
        public static bool IsSqlConnectionTypeException(Exception exception)
        {
            return IsException<SqlException>(exception, "A connection was successfully established with the server, but then an error occurred during the login process.") ||
                   IsException<SqlException>(exception, "A network-related or instance-specific") ||
                   IsException<SqlException>(exception, "A transport-level error has occurred") ||
                   IsException<SqlException>(exception, "Une erreur liée au réseau ou spécifique à l'instance s'est produite") ||
                   IsException<SqlException>(exception, "Fehler auf Übertragungsebene beim Empfang von Ergebnissen vom Server.") ||
                   IsException<SqlException>(exception, "Netzwerkbezogener oder instanzspezifischer Fehler beim Herstellen einer Verbindung mit SQL Server.");
        }

        /// <summary>
        /// Will loop exception and inner exception to find the specified sql error code.
        /// </summary>
        public static bool IsSQLException(Exception exception, params int[] errorCodes)
        {
            // Null ends the recursion, so an exception chain with no SqlException returns false.
            if (exception == null)
            {
                return false;
            }

            if (exception is SqlException && ArrayUtils.IsNullOrEmpty(errorCodes))
            {
                return true;
            }

            // Matches on SqlException.Number. Example: a SqlException with Number 208 wrapped in
            // another exception, with codes (208, 515): the outer one fails, the search recurses,
            // and 208 matches.
            if (exception is SqlException e && errorCodes != null && errorCodes.Any(c => e.Number == c))
            {
                return true;
            }

            // Only InnerException is followed here; children of an AggregateException are not
            // searched by this overload.
            return IsSQLException(exception.InnerException, errorCodes);
        }

        /// <summary>
        /// Will loop exception and inner exception to find the specified sql error code and message
        /// </summary>
        public static bool IsSQLException(Exception exception, params string[] messages)
        {
            // Unlike the int overload, this one returns false at once when the given exception is
            // not itself a SqlException.
            if (!(exception is SqlException sqlException))
            {
                return false;
            }

            if (ArrayUtils.IsNullOrEmpty(messages))
            {
                return true;
            }

             // Each SqlError in the collection is checked separately, since one SqlException can
             // carry several errors with different messages.
             var errors = sqlException.Errors.Cast<SqlError>().ToArray();
            if (ArrayUtils.IsNullOrEmpty(errors))
            {
                return false;
            }

            // True when any error's message contains any of the given fragments; the comparison is
            // case-sensitive.
            if (errors.Any(e => messages.Any(m => e.Message.Contains(m))))
            {
                return true;
            }

            // Continues only while the inner exceptions are themselves SqlException; the first
            // other type ends the search with false.
            return IsSQLException(exception.InnerException, messages);
        }

        /// <summary>
        /// Decides the application's reaction to a connection failure. It either goes offline,
        /// prompts the user, or marks the engine not ready and sets UserCancelled. The argument
        /// largeMode is passed to the dialogs, and showPrompt controls the go-offline prompt.
        /// </summary>
        public static void ProcessConnectionException(ConnectionEngine engine, Exception e, string message = null, bool largeMode = false, bool showPrompt = true)
        {
            // All of the work, dialogs included, runs inside ThreadManager.Invoke.
            ThreadManager.Invoke(() =>
            {
                // AssertNotNull may replace the engine by reference, so the engine read below can
                // differ from the one passed in.
                EngineCurrencyManager.AssertNotNull(ref engine);

                var dataSource = engine.DataSource;

                try
                {
                    // A mismatch between the requested and the returned user stops the connection
                    // attempt. The message is not shown while a certificate prompt is pending.
                    if (AsException<AdalUserMismatchConnectionException>(e) is AdalUserMismatchConnectionException adalUserMismatchConnectionException)
                    {
                        engine.IsReady = false;
                        dataSource.UserCancelled = true;

                        if (!UIService.WillPromptForCertificate)
                        {
                            UIService.ShowErrorMessage(string.Format(MsgResources.ConnectionFailedDueToMismatchOfUsersDuringTheAuthenticationProcess, adalUserMismatchConnectionException.RequestedUser, adalUserMismatchConnectionException.ReturnedUser));
                        }

                        return;
                    }

                    // A disconnect shows the schema error dialog. Retry clears the cancel flag and
                    // refreshes connections later through ThreadManager.Push.
                    if (IsException<DisconnectConnectionException>(e))
                    {
                        engine.IsReady = false;
                        dataSource.UserCancelled = true;

                        if (UIService.ShowSchemaError(engine, e) == DialogResult.Retry)
                        {
                            ThreadManager.Push(() =>
                            {
                                dataSource.UserCancelled = false;
                                ActionService.RefreshConnections(engine);
                            }, 100);
                        }

                        return;
                    }

                    // With go-offline prompting disabled, the method does nothing more than the
                    // reset in the finally block.
                    if (UIService.DisablePromptGoOffline)
                    {
                        return;
                    }
                    

                    // While a certificate prompt is pending, offline attempts built from network
                    // errors are dropped.
                    if (UIService.WillPromptForCertificate && e is TryGoOfflineException)
                    {
                        return;
                    }

                    // hasOffline is the engine's offline permission; the SQL check below can force
                    // it to false.
                    bool hasOffline = engine.AllowOffline();

                    //If the database doesn't exist in sql we remove the offline option. Even though the user and the password are ok.
                    if (IsSQLException(e, 233, 4060, 18456))
                    {
                        // The debug log is written only when offline would otherwise have been
                        // allowed and the debug level is on.
                        if (hasOffline && OptionManager.Options.IsDebugLevel())
                        {
                            if (AsException<SqlException>(e) is SqlException ex)
                            {
                                LogManager.LogDebug(ex);
                            }
                            LogManager.LogDebug("[RDMW-9748] Disabling allow offline, user doesn't exist in the database.", DebugLevel.Normal);
                        }
                        hasOffline = false;
                    }

                    //Not available in offline
                    if (hasOffline == false)
                    {
                        // Without offline support, a plain user cancel shows nothing.
                        // TryGoOfflineException still shows the prompt, with its offline choice
                        // set to false.
                        if (!IsException<UserCancelConnectionException>(e) || IsException<TryGoOfflineException>(e))
                        {
                            UIService.ShowGoOfflinePrompt(dataSource, e, message, false, largeMode);
                        }

                        return;
                    }

                    // Offline security is loaded before the offline engine's user is read.
                    OfflineManager.LoadSecurity(engine);

                    var offlineEngine = engine.OfflineEngine;
                    CustomSecurity offlineSecurity = null;

                    if (offlineEngine != null)
                    {
                        // The offline user's custom security is deserialized from a string. A
                        // missing user or security part passes null.
                        offlineSecurity = SerializationManager.LoadObjectFromString<CustomSecurity>(offlineEngine.User?.UserSecurity?.CustomSecurity);

                    }

                    //Check if the offline option is available.
                    if ((offlineSecurity == null || (offlineSecurity.OfflineMode != OfflineMode.Forbidden && offlineSecurity.OfflineMode != OfflineMode.Manual)) && engine.OfflineModeAvailable())
                    {
                        //if cancel is hit, we stay offline and don't prompt for online anymore
                        if (IsException<UserCancelConnectionException>(e) && IsException<TryGoOfflineException>(e) == false)
                        {

                            // A cancel while moving to online goes back offline. The cancel then
                            // stays in force so the user is not asked again.
                            if (dataSource.IsGoingOnline)
                            {
                                OfflineManager.GoOffline(engine, true);
                            }

                            dataSource.UserCancelled = true;
                            return;
                        }

                        var fctGo = AsException<GoOfflineException>(e);

                        // An explicit GoOfflineException, the data source's AutoGoOffline setting
                        // or KeepOfflineMode all switch offline without asking.
                        if (fctGo != null || dataSource.AutoGoOffline || RepositoryManager.KeepOfflineMode)
                        {
                            // A GoOfflineException with DisablePrompt set skips the GoOffline
                            // call, but the engine is still marked ready.
                            if (fctGo == null || !fctGo.DisablePrompt)
                            {
                                OfflineManager.GoOffline(engine, true);
                            }
                            
                            engine.IsReady = true;
                            return;
                        }

                        // With no prompt allowed, readiness follows whether the data source is
                        // logged in, and the cancel flag is set on ConnectionManager.DataSource.
                        if (showPrompt == false)
                        {
                            engine.IsReady = dataSource.IsLogged;
                            // This sets the flag on ConnectionManager.DataSource, which is not
                            // necessarily the local dataSource variable.
                            ConnectionManager.DataSource.UserCancelled = true;
                            return;
                        }

                        // Accepting the prompt marks the engine ready and goes offline. Declining
                        // leaves readiness equal to the login state.
                        if (UIService.ShowGoOfflinePrompt(dataSource, e, message, true, largeMode))
                        {
                            engine.IsReady = true;
                            OfflineManager.GoOffline(engine, true);
                        }
                        else
                        {
                            engine.IsReady = dataSource.IsLogged;
                            dataSource.UserCancelled = true;
                        }

                        // The main window is restored after the prompt, whatever answer was given.
                        UIService.RestoreApplication(UIService.FrmMain);

                        // Once offline, the unable-to-connect dialog is skipped.
                        if (engine.IsOffline)
                        {
                            return;
                        }

                        // Only Cancel and Yes change state; any other dialog result leaves the
                        // engine and data source unchanged.
                        switch (UIService.ShowUnableToConnectToDataSource(dataSource, e, message, true, largeMode))
                        {
                            case DialogResult.Cancel:
                                engine.IsReady = dataSource.IsLogged;
                                ConnectionManager.DataSource.UserCancelled = true;

                                break;
                            case DialogResult.Yes:
                                engine.IsReady = true;
                                OfflineManager.GoOffline(engine, true);
                                break;
                        }
                    }
                    else
                    {
                        // When offline is unavailable, a plain user cancel only sets the cancel
                        // flag.
                        if (IsException<UserCancelConnectionException>(e) && IsException<TryGoOfflineException>(e) == false)
                        {
                            dataSource.UserCancelled = true;
                            return;
                        }

                        // Every other failure is shown, then the engine is marked not ready and
                        // the data source cancelled.
                        UIService.ShowUnableToConnectToDataSource(dataSource, e, message, false, largeMode);
                        engine.IsReady = false;
                        dataSource.UserCancelled = true;
                    }
                }
                finally
                {
                    // Every path, early returns included, queues a reset of UserCancelled, so the
                    // cancel set above lasts only until that queued action runs.
                    ThreadManager.Push(() =>
                   {
                       if (dataSource != null)
                       {
                           dataSource.UserCancelled = false;
                       }
                   }, 100);
                }
            }, false, false, false);
        }

        /// <summary>
        /// Rare crash bug will be caught by the exception catcher in therad manager.
        /// </summary>
        public static void ProcessSchemaException(BaseConnectionDataSource connectionDataSource, Exception e)
        {
            // The schema error dialog is shown through ThreadManager.Invoke.
            ThreadManager.Invoke(() =>
            {
                UIService.ShowSchemaError(connectionDataSource.Engine, e);
            });
        }


        /// <summary>
        /// Stack trace contains devolution or RemoteDesktopManager
        /// </summary>
        public static bool StackContainsApplicationCode(Exception exception)
        {
            // A null exception has no stack trace, so it counts as not coming from application
            // code.
            if (exception == null)
            {
                return false;
            }

            // Lower-casing lets the three lowercase markers below match names in any case; a
            // missing stack trace becomes an empty string.
            var stackTrace = exception.StackTrace != null ? exception.StackTrace.ToLower() : string.Empty;

            // Only this exception's own stack trace is checked; its inner exceptions are not.
            // Example: a frame "at Daldevel.Utils.X()" lower-cases to contain "daldevel" and
            // returns true.
            return stackTrace.Contains("daldevel") ||
                   stackTrace.Contains("remotedesktopmanager") ||
                   stackTrace.Contains("passwordvaultmanager");
        }

        public static void ShowKerberosConfigurationHelpPage()
        {
            try
            {
                // The empty catch below swallows any failure to start the process, so this help
                // action never throws to its caller.
                const string link = @"https://github.com/Microsoft/vscode-mssql/wiki/How-to-enable-Integrated-Authentication-on-macOS-and-Linux-using-Kerberos";
                Process.Start("open", link);
            }
            catch
            {
            }
        }

        #region Private

          /// <summary>
          /// Returns true when it has fully handled the exception, which ends HandleError.
          /// </summary>
          private static bool HandleSpecialCases(Exception exception, bool showPrompt = true)
        {
            // While a certificate prompt is pending, secure-connection HttpRequestExceptions are
            // only logged.
            if (UIService.WillPromptForCertificate)
            {
                var httpException = AsException<HttpRequestException>(exception);

                if (httpException != null)
                {
                    if (httpException.HttpRequestError == HttpRequestError.SecureConnectionError)
                    {
                        LogManager.LogDebug(exception);
                        return true;
                    }
                }
            }

            // Any SocketException anywhere in the chain is wrapped as TryGoOfflineException and
            // sent to connection handling with the current engine.
            if (IsException<SocketException>(exception))
            {
                LogManager.LogDebug(exception);
                //We ignore the offline modes and we go directly offline
                exception = new TryGoOfflineException(exception.Message, exception);
                // The caller's showPrompt is passed on here, unlike the ReceiveTimeout branch
                // below, which always passes true.
                ProcessConnectionException(EngineCurrencyManager.CurrentEngine, exception, null, false, showPrompt);

                return true;
            }

            // Tested against the outer exception's stack trace, so it matches only when the
            // ArgumentException frames appear at the top level.
            if (IsException<ArgumentException>(exception) && exception.StackTrace.Contains("Socket.set_ReceiveTimeout"))
            {
                LogManager.LogDebug(exception);
                //We ignore the offline modes and we go directly offline
                exception = new TryGoOfflineException(exception.Message, exception);
                ProcessConnectionException(EngineCurrencyManager.CurrentEngine, exception, null, false, true);

                return true;
            }

            // Kerberos failures are spotted by "kinit" in a SqlException or TryGoOfflineException
            // message.
            if (IsException<SqlException>(exception, "kinit") ||
                IsException<TryGoOfflineException>(exception, "kinit"))
            {
                // The message gets a help button that opens the configuration help page through
                // ShowKerberosConfigurationHelpPage.
                UIService.ShowMessageWithAction(MsgResources.CannotAuthenticateUsingKerberos, string.Empty, UIResources.lblHelp, delegate(object s, EventArgs ev)
                {
                    ShowKerberosConfigurationHelpPage();
                });

                // After the message, the failure still goes through connection handling with
                // default arguments, so offline options may still be offered.
                ProcessConnectionException(EngineCurrencyManager.CurrentEngine, exception, null);
                return true;
            }

            // False lets HandleError carry on with its ordered checks.
            return false;
        }
        #endregion
    }
}
