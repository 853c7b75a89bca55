/*
 * Coordinates the Mac application's lifetime: a two-phase startup, shutdown cleanup, the
 * accessibility permission check, certificate trust bookkeeping and certificate diagnostics.
 * InitializePhaseOne sets up logging, the zip callbacks, the single-instance check, options and
 * the window appearance. It returns -1 to stop startup or null to go on to InitializePhaseTwo,
 * which wires remote commands, locking, the UI, onboarding and tick actions. Certificate state
 * (known thumbprints and a queue of pending prompts) is shared under certificateLock, and the
 * heartbeat handler drains that queue one prompt per call. Startup time is measured by a shared
 * Stopwatch that StartingApplication starts and ApplicationLoaded stops.
 */
using AppKit;
using CoreFoundation;
using Daldevel.Compression;
using Daldevel.NativeHelper;
using Daldevel.Protocols;
using Daldevel.Protocols.Mac;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.RemoteManagement;
using Daldevel.Licensing.Enums;
using Daldevel.RemoteManagement.Messaging;
using Daldevel.Utils;
using Foundation;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static partial class ApplicationManager
    {
        /// <summary>
        /// Native accessibility query from ApplicationServices; true when this process appears in
        /// the system's accessibility-trusted list.
        /// </summary>
        [DllImport("/System/Library/Frameworks/ApplicationServices.framework/ApplicationServices")]
        private static extern bool AXIsProcessTrusted();
        /// <summary>
        /// Matches when the thumbprint equals the one stored for the hostname, either in the
        /// persisted sensitive options or in the in-memory map. The hostname is lower-cased and
        /// null becomes an empty string, so "Host.Example" and "host.example" share a key. The
        /// thumbprint itself is compared with exact string equality.
        /// </summary>
        public static bool IsCertificateTrusted(string hostname, string thumbprint)
        {
            // Takes the same lock that guards the pending-prompt queue, so a lookup never runs
            // while that state is being changed under the lock.
            lock (certificateLock)
            {
                hostname = hostname?.ToLowerInvariant() ?? string.Empty;
                // The persisted store is checked first; the memory map is only consulted when the
                // persisted entry is missing or differs.
                return (OptionManager.OptionSensitive.ApplicationKnownCertificatesWithHostname.TryGetValue(hostname, out var storedThumbprint) && storedThumbprint == thumbprint) || (knownCertificatesMemory.TryGetValue(hostname, out storedThumbprint) && storedThumbprint == thumbprint);
            }
        }

        public static string ApplicationInstallUniqueID => UserDefaultsManager.ApplicationInstallUniqueID.ToString();
        public static bool InitialSupportsAutomaticGraphicsSwitching { get; set; }

        private static readonly Dictionary<string, string> abortedCertificates = new Dictionary<string, string>();
        /// <summary>
        /// Guards knownCertificatesMemory and pendingCertificatePrompts across threads.
        /// </summary>
        private static readonly object certificateLock = new object();
        /// <summary>
        /// Thumbprints keyed by lower-cased hostname that live only for the process lifetime and
        /// are read by IsCertificateTrusted alongside the persisted store.
        /// </summary>
        private static readonly Dictionary<string, string> knownCertificatesMemory = new Dictionary<string, string>();
        /// <summary>
        /// Certificate prompts waiting to be shown, each holding the certificate, its chain and the
        /// hostname; ShowPendingCertificatePrompts removes and shows them one per call.
        /// </summary>
        private static readonly Dictionary<string, Tuple<X509Certificate2, X509Chain, string>> pendingCertificatePrompts = new Dictionary<string, Tuple<X509Certificate2, X509Chain, string>>();
        private static DateTime abortedCertificatesTimestamp;
        /// <summary>
        /// Re-entrancy flag for ShowPendingCertificatePrompts, so a heartbeat arriving while a
        /// prompt is still open returns at once.
        /// </summary>
        private static bool checkingCertificatePrompts;
        public static bool IsMac => true;

        /// <summary>
        /// When the process is not trusted, shows a message whose button opens the Security
        /// preference pane, then queries again. The result is true only if access was granted by
        /// the time the message returns.
        /// </summary>
        public static bool CheckAssistiveAccessEnabled()
        {
            bool enabled = AXIsProcessTrusted();

            if (!enabled)
            {
                UIService.ShowMessageWithAction(string.Format(MsgResources.XWouldLikeToControlThisComputerUsingAccessibilityFeatures, ApplicationName),
                    string.Format(MsgResources.GrantAccessToXInSystemPreferencesSecurityAndPrivacyPrivacyAccessibility, ApplicationName),
                    UIResources.lblOpenSystemPreferences,
                    delegate (object sender, EventArgs args)
                    {
                        Process.Start("/usr/bin/open", "/System/Library/PreferencePanes/Security.prefPane");
                    });

                // Queried again after the message, so access granted while the message was open is
                // reported.
                return AXIsProcessTrusted();
            }

            return true;
        }

        /// <summary>
        /// Clears the temp directory, forces any pending backup, then logs off every data source
        /// that is still logged in.
        /// </summary>
        public static void Dispose()
        {
            //Cleanup the TEMP folder
            string mainTempFolder = FileManager.TempDirectory;
            FileUtils.DeleteDirectory(mainTempFolder, true, true, true, false, Array.Empty<string>(), Array.Empty<string>(), new[] { Path.Combine(mainTempFolder, @"org.sparkle-project.Sparkle") });

            BackupManager.ForcePendingBackup();
            try
            {
                foreach (BaseConnectionDataSource source in DataSourceManager.DataSources)
                {
                    if (source.IsLogged)
                    {
                        source.Logoff(true);
                    }
                }
            }
            catch (Exception e)
            {
                // An exception from any data source ends the loop, so later sources stay logged
                // in. The error is shown only on a development computer and is otherwise dropped.
                if (SystemManager.IsDevelopmentComputer)
                {
                    UIService.ShowErrorMessage(e.ToString());
                }
            }
        }

        public static void DoEvents()
        {
            // Pumps pending Windows Forms messages on the calling thread.
            Application.DoEvents();
        }

        public static void DoExit()
        {
            // Shuts down through the application service without the lock handling that ForceExit
            // adds.
            RemoteDesktopManager.Services.Application.Shutdown();
        }

        /// <summary>
        /// Returns -1 when multiple instances are not allowed and another instance is found,
        /// telling the caller to stop; null means startup may continue with InitializePhaseTwo. The
        /// order matters: the working directory is fixed before logging, and logging is ready
        /// before options load.
        /// </summary>
        public static int? InitializePhaseOne(string[] args)
        {
            // The static constructor leaves DesignMode true, so it must be cleared before any
            // folder lookup below.
            DesignMode = false; // This is for ensuring using the correct folder
            EnsureApplicationCurrentDirectory();
            //Initialize the log manager in this first phase.

            LogManager.Initialize();
            // Zip library errors go straight to the log, bypassing the error-handling UI.
            ZipHelper.OnLogException += delegate (Exception ex) { LogManager.LogSilentErrorWithoutErrorHandling(ex); return; };

            // The zip library's password request is answered by a login-password dialog.
            ZipHelper.OnPromptForPassword += delegate
            {
                return UIService.ShowLoginPassword(UIResources.lblZipPassword, ImageResources.GetLargeImage("ApplicationRDM", null), null, null, true);
            };

            if (!OptionManager.AllowMultiInstance)
            {
                InstanceManager.OneInstance = true;
                InstanceManager.InstanceName = ApplicationName;

                // A PowerShell host never fails here, since the instance check is skipped for it.
                if (!PowerShellManager.IsPowerShell && !InstanceManager.CheckInstance(true))
                {
                    return -1;
                }
            }

            // Options load only after the instance check, so a rejected second instance returns
            // before reading them; the SSL known-hosts path and the theme below depend on them.
            OptionManager.LoadOptions();
            DaldevelProtocols.SslCertificateKnownHostsPath = FileManager.CurrentSSLCertificateKnownHostFileName;

            NSAppearance uiAppearance = null;
            // Light and Dark force Aqua or DarkAqua. Any other theme leaves null, which makes
            // AppKit follow the system appearance.
            switch (OptionManager.Options.CommonUITheme)
            {
                case CommonUITheme.Light:
                    uiAppearance = NSAppearance.GetAppearance(NSAppearance.NameAqua);
                    break;
                case CommonUITheme.Dark:
                    uiAppearance = NSAppearance.GetAppearance(NSAppearance.NameDarkAqua);
                    break;
            }
            NSApplication.SharedApplication.Appearance = uiAppearance;

            return null;
        }

        /// <summary>
        /// Registers remote command dispatch, applies the lock if needed and initializes the UI
        /// before anything can show UI. Onboarding starts on first launch regardless of lock state,
        /// or otherwise when the option asks for it and the app is unlocked.
        /// </summary>
        public static void InitializePhaseTwo(string[] args, bool firstLaunch = false)
        {
            RemoteCommandDispatcherInitializer.Initialize();
            LockService.EnsureLockedIfNeeded();
            UIService.Initialize();

            if (firstLaunch || (OptionManager.Options.PromptOnboardingOnStartUp && !LockManager.IsLocked))
            {
                UIService.StartOnBoarding();
            }

            // Registers the vault-refresh prompt and, keyed by nameof(ConnectionStateManager), a
            // repeating connection-state refresh using the configured interval.
            TickManager.AddTickAction(1, () => UIService.DoPromptRefreshAllVaults(EngineCurrencyManager.DataSourceEngine), true);
            TickManager.AddRepeatTickAction(nameof(ConnectionStateManager), OptionManager.Options.AutoRefreshStateInterval, 30, ConnectionStateManager.TickAutoRefresh, true);

            NetworkHelper.GoOfflineOnNetworkChange = OptionManager.Options.AutoGoOfflineOnNetworkChange;
        }

        /// <summary>
        /// Each heartbeat shows at most one queued certificate prompt.
        /// </summary>
        public static void OnApplicationHeartbeat(object sender, EventArgs e)
        {
            ShowPendingCertificatePrompts();
        }

        /// <summary>
        /// Takes the first queued prompt under the lock and removes it, then shows it outside the
        /// lock so trust lookups are not blocked while the dialog is open. Trust is checked again
        /// first because the certificate may have been accepted after it was queued. When the user
        /// accepts, connections are refreshed if the current data source is not logged in.
        /// </summary>
        private static void ShowPendingCertificatePrompts()
        {
            if (checkingCertificatePrompts)
            {
                return;
            }
            checkingCertificatePrompts = true;

            try
            {
                // Uses lock to ensure only 1 prompt is pop out at a time.
                KeyValuePair<string, Tuple<X509Certificate2, X509Chain, string>>? pendingPrompt = null;

                lock (certificateLock)
                {
                    if (pendingCertificatePrompts.Count > 0)
                    {
                        // Which entry comes first follows dictionary enumeration, so prompts are
                        // not promised to appear in the order they were queued.
                        pendingPrompt = pendingCertificatePrompts.First();
                        pendingCertificatePrompts.Remove(pendingPrompt.Value.Key);
                    }
                }

                if (pendingPrompt.HasValue)
                {
                    X509Certificate2 certificate = pendingPrompt.Value.Value.Item1;
                    X509Chain certificateChain = pendingPrompt.Value.Value.Item2;
                    string hostname = pendingPrompt.Value.Value.Item3;

                    if (!ApplicationManager.IsCertificateTrusted(hostname, certificate.Thumbprint))
                    {
                        if (ShowCertificatePrompt(EngineCurrencyManager.CurrentUIEngine, certificate, certificateChain, null, hostname))
                        {
                            // The refresh is posted to the main queue, and a 0.5-second one-shot
                            // timer then delays it further.
                            DispatchQueue.MainQueue.DispatchAsync(() =>
                            {
                                var engine = EngineCurrencyManager.CurrentUIEngine;
                                if (!engine.DataSource.IsLogged)
                                {
                                    /* Giving some time after the prompt is closed, in the case user opened a DS */
                                    NSTimer.CreateScheduledTimer(0.5, false, (_) =>
                                    {
                                        ActionService.RefreshConnections(engine);
                                    });
                                }
                            });
                        }
                    }
                }
            }
            finally
            {
                // Runs even if the prompt throws, so later heartbeats are not blocked for good;
                // WillPromptForCertificate is cleared even when nothing was shown.
                checkingCertificatePrompts = false;
                UIService.WillPromptForCertificate = false;
            }
        }

        /// <summary>
        /// Writes the full diagnostic for a single certificate at debug level.
        /// </summary>
        private static void LogCertificateValidation(X509Certificate2 certificate, X509Chain chain, SslPolicyErrors? sslPolicyErrorsrrors)
        {
            LogManager.LogDebug(ApplicationManager.DiagnoseCertificate(new X509Certificate2Collection(certificate), chain, sslPolicyErrorsrrors));
        }


        /// <summary>
        /// Records the start time used by RunningSinceText; DesignMode stays true until
        /// InitializePhaseOne clears it.
        /// </summary>
        static ApplicationManager()
        {
            StartDateTime = DateTime.Now;
            DesignMode = true;
        }
        private static event EventHandler applicationclosing;

        /// <summary>
        /// The public accessors forward to the private backing delegate.
        /// </summary>
        public static event EventHandler ApplicationClosing
        {
            add { applicationclosing += value; }
            remove { applicationclosing -= value; }
        }

        private const int AutoRefreshAzureTokenTicks = 300;

        private static ApplicationDescriptor descriptor;

        public static string ApplicationName => Descriptor.ApplicationName;
        /// <summary>
        /// Builds a new array on every read, in the order connection types, session tools,
        /// credentials, so changing the array does not affect the managers.
        /// </summary>
        public static IConnectionTypeDescriptor[] ConnectionTypeDescriptors
        {
            get
            {
                List<IConnectionTypeDescriptor> nls = new List<IConnectionTypeDescriptor>();
                nls.AddRange(ConnectionTypeManager.Descriptors);
                nls.AddRange(SessionToolTypeManager.Descriptors);
                nls.AddRange(CredentialTypeManager.Descriptors);
                return nls.ToArray();
            }
        }

        /// <summary>
        /// Lazily creates a RemoteDesktopManagerDescriptor unless one was assigned first; assigning
        /// null makes the next read create a new default. No lock is taken.
        /// </summary>
        public static ApplicationDescriptor Descriptor
        {
            get
            {
                if (descriptor != null)
                    return descriptor;
                descriptor = new RemoteDesktopManagerDescriptor();

                return descriptor;
            }
            set => descriptor = value;
        }
        public static bool DesignMode { get; internal set; }
        public static int InitialHttpBrowserLinkerPort { get; set; }
        /// <summary>
        /// Both flags come from the same value, so exactly one of Is32Bit and Is64Bit is true.
        /// </summary>
        public static bool Is32Bit => SystemUtils.RunningInX86;
        public static bool Is64Bit => !SystemUtils.RunningInX86;
        public static bool IsAgent => Descriptor.ApplicationType == ApplicationType.Agent;
        public static bool IsDVLSConsole => false;
        public static bool IsExiting { get; set; }
        public static bool IsLauncher => false;
        public static bool IsRemoteDesktopManager => Descriptor.ApplicationType == ApplicationType.RemoteDesktopManager;
        public static bool IsSleeping { get; set; }

        public static string MemoryUsageText => string.Format(UIResources.lblMemoryUsageValue, SystemManager.CurrentMemoryUsage, UIResources.lblMB);
        /// <summary>
        /// Elapsed time since the static constructor ran, formatted by FormatManager.
        /// </summary>
        public static string RunningSinceText => string.Format(UIResources.lblRunningSinceValue, FormatManager.FormatTimeSpan(DateTime.Now - StartDateTime));

        public static DateTime StartDateTime { get; private set; }

        /// <summary>
        /// Null until StartingApplication runs; the value keeps growing until ApplicationLoaded
        /// stops the watch.
        /// </summary>
        public static long? StartupElapsedMilliseconds => startupWatch?.ElapsedMilliseconds;

        public static string Version => SystemManager.AssemblyVersion.ToString();

        private static Stopwatch startupWatch = null;

        public static void ApplicationLoaded()
        {
            startupWatch?.Stop();
        }

        /// <summary>
        /// Returns an empty string when there are no certificates or the chain is null. Revocation
        /// checking follows the option unless policy Force or Deny overrides it; any other policy
        /// value keeps the option. The passed chain's policy is changed in place and stays changed
        /// for the caller.
        /// </summary>
        public static string DiagnoseCertificate(X509Certificate2Collection certificates, X509Chain chain, SslPolicyErrors? sslPolicyErrorsrrors)
        {
            if (certificates == null || certificates.Count <= 0 || chain == null)
                return string.Empty;

            var checkServerCertificateRevocation = OptionManager.Options.CheckForServerCertificateRevocation;
            switch(PolicyManager.Policy.CheckForServerCertificateRevocation)
            {
                case PolicyValue.Force:
                    checkServerCertificateRevocation = true;
                    break;
                case PolicyValue.Deny:
                    checkServerCertificateRevocation = false;
                    break;
            }

            // Online with EntireChain is set first and only the mode is switched to NoCheck when
            // revocation is off, so the flag stays EntireChain either way.
            chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
            chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;

            if (!checkServerCertificateRevocation)
                chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;

            string t = string.Empty;
            foreach (X509Certificate2 currentCertificate in certificates)
            {
                var env = Environment.NewLine;
                t += "================================================" + env;
                t += "==============CERTIFICATE  DIAGNOSTIC FOR " + currentCertificate.GetNameInfo(X509NameType.SimpleName, false) + " =================" + env;
                t += "ISSUED TO : " + currentCertificate.GetNameInfo(X509NameType.SimpleName, false) + env;
                t += "ISSUER : " + currentCertificate.Issuer + env;
                t += "EXPIRATION : " + currentCertificate.GetExpirationDateString() + env;
                t += "THUMBPRINT : " + currentCertificate.Thumbprint + env;
                t += "REVOCATION MODE : " + chain.ChainPolicy.RevocationMode + env;
                t += "REVOCATION FLAG : " + chain.ChainPolicy.RevocationFlag + env;
                // Build runs inside the concatenation and rebuilds the chain for this certificate,
                // so the element listing below describes the current certificate.
                t += "CERTIFICATE VALID : " + chain.Build(currentCertificate) + env;
                t += "CERTIFICATE CHAIN :" + env;
                // Reported as False when no policy errors were passed.
                t += "HOSTNAME MISMATCH : " + (sslPolicyErrorsrrors.HasValue && sslPolicyErrorsrrors.Value.HasFlag(SslPolicyErrors.RemoteCertificateNameMismatch)) + env;
                t += env;
                for (int index = 0; index < chain.ChainElements.Count; index++)
                {
                    X509ChainElement element = chain.ChainElements[index];
                    // An element counts as valid only when it has no status entries.
                    bool isValid = element.ChainElementStatus.Length == 0;
                    string current_string = "Valid";
                    if (!isValid)
                    {
                        current_string = "Not Valid";
                    }

                    // With a chain of three, index 0 is [LEAF], index 1 [Intermediate] and index 2
                    // [Root]. A one-element chain prints only the leaf line, and the root line
                    // never carries a status.
                    if (index == 0)
                    {
                        t += "[LEAF] - " + current_string + " - " + element.Certificate.Subject + env;
                        if (!isValid)
                        {
                            foreach (X509ChainStatus status in element.ChainElementStatus)
                            {
                                t += "Certificate status : " + status.Status.ToString() + "," + status.StatusInformation;
                            }
                        }

                    }
                    else if (index == (chain.ChainElements.Count - 1))
                    {
                        t += "[Root] - " + element.Certificate.Subject + env;
                    }
                    else
                    {
                        t += "[Intermediate] - " + current_string + " - " + element.Certificate.Subject + env;
                        if (!isValid)
                        {
                            foreach (X509ChainStatus status in element.ChainElementStatus)
                            {
                                t += "Certificate status : " + status.Status.ToString() + "," + status.StatusInformation;
                            }
                        }
                    }
                }

                // Round-trip "o" format, so the report time can be compared across machines.
                t += "TIME ISO-8601 UTC: " + DateTime.UtcNow.ToString("o") + env;
                t += "=================DIAGNOSE OUTPUT===================" + env;
                t += DiagnoseCertificateInternal(currentCertificate);
                t += "=================DIAGNOSE END FOR " + currentCertificate.GetNameInfo(X509NameType.SimpleName, false) + "===================" + env;
            }

            return t;
        }

        /// <summary>
        /// Exports the certificate as DER to a temp file, runs certutil -verify on it and returns
        /// its standard output. Any exception is logged silently and yields an empty string.
        /// </summary>
        public static string DiagnoseCertificateInternal(X509Certificate certificate)
        {
            if (certificate == null)
                return string.Empty;
            try
            {
                FileStream tempFile;
                string tempFilePath = Path.GetTempFileName();
                Stream certificateStream = new MemoryStream(certificate.Export(X509ContentType.Cert));
                using (tempFile = File.Create(tempFilePath))
                {
                    certificateStream.CopyTo(tempFile);
                }

                using (var certutil = new Process()
                {
                    StartInfo =
                    {
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        CreateNoWindow = true,
                        FileName = "certutil.exe",
                        Arguments = $"-verify \"{tempFilePath}\""
                    }
                })
                {
                    certutil.Start();
                    // Standard output is read to the end before WaitForExit, so a full output pipe
                    // cannot block the child process while the parent waits.
                    var output = certutil.StandardOutput.ReadToEnd();
                    certutil.WaitForExit();
                    File.Delete(tempFilePath);
                    return output;
                }
            }
            catch (Exception ex)
            {
                LogManager.LogSilentError(ex);
                return string.Empty;
            }

        }

        /// <summary>
        /// Points the process's current directory at the application folder, passing an empty
        /// string when that folder is null.
        /// </summary>
        public static void EnsureApplicationCurrentDirectory()
        {
            Directory.SetCurrentDirectory(FileManager.ApplicationDirectory.NullToEmpty());
        }

        /// <summary>
        /// When the data source settings say to auto-lock on close, disconnects the given engine's
        /// data source before shutting down. It always returns true.
        /// </summary>
        public static bool ForceExit(ConnectionEngine engine, bool doExit = true, bool unattended = false, bool saveOpenedConnections = true, bool saveOptions = true)
        {
            if (ConnectionManager.DataSourceSettings.AutoLockOnClose == DefaultBoolean.True)
            {
                LockManager.DisconnectDataSource(engine, AutoDisconnectState.None);
            }

            RemoteDesktopManager.Services.Application.Shutdown();
            return true;
        }

        public static void StartingApplication()
        {
            // A new watch is created each call, so calling this again restarts the startup
            // measurement.
            startupWatch = new Stopwatch();
            startupWatch.Start();
        }
    }
}
