/*
 * Implements IApplicationService mostly as a thin facade. Application state, version and memory
 * text, startup phases, exit and certificate validation are read from or forwarded to the static
 * ApplicationManager, while profiling and network state come from ProfileService and
 * NetworkHelper. The one method with its own logic shows a certificate dialog and turns the answer
 * into a trust decision. A one-time accept goes into an in-memory thumbprint list, a permanent one
 * into the saved sensitive options, and a rejection into a timestamped list, all under one shared
 * lock.
 */
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Managers;
using System;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Daldevel.RemoteDesktopManager.Business;
namespace Daldevel.RemoteDesktopManager.Services
{
    public class ApplicationService : IApplicationService
    {
        /// <summary>
        /// Subscriptions are forwarded to ApplicationManager.ApplicationClosing, so handlers are
        /// stored and raised there, not on this instance.
        /// </summary>
        public event EventHandler ApplicationClosing
        {
            add
            {
                ApplicationManager.ApplicationClosing += value;
            }
            remove
            {
                ApplicationManager.ApplicationClosing -= value;
            }
        }

        /// <summary>
        /// These fields are static, so all instances share them. abortedCertificatesTimestamp holds
        /// the time of the latest rejection recorded here.
        /// </summary>
        static readonly List<string> abortedCertificates = new List<string>();
        static readonly object certificateLock = new object();
        /// <summary>
        /// Holds thumbprints accepted with the one-time OK choice. They are kept in memory only,
        /// and List allows the same thumbprint more than once.
        /// </summary>
        static readonly List<string> knownCertificatesMemory = new List<string>();
        static readonly Dictionary<string, Tuple<X509Certificate2, X509Chain>> pendingCertificatePrompts = new Dictionary<string, Tuple<X509Certificate2, X509Chain>>();
        private static DateTime abortedCertificatesTimestamp;

        public string ApplicationName => ApplicationManager.ApplicationName;

        public string ApplicationInstallUniqueID => ApplicationManager.ApplicationInstallUniqueID;

        public IApplicationDescriptor Descriptor => ApplicationManager.Descriptor;

        public bool DesignMode => ApplicationManager.DesignMode;

        public bool Is64Bit => ApplicationManager.Is64Bit;

        public bool IsDVLSConsole => ApplicationManager.IsDVLSConsole;
        public bool IsExiting => ApplicationManager.IsExiting;

        public bool IsInternetConnected => NetworkHelper.IsInternetConnected;

        public bool IsLauncher => ApplicationManager.IsLauncher;

        public bool IsMac => ApplicationManager.IsMac;

        public bool IsProfileEnabled => ProfileService.IsEnabled;

        public bool IsRemoteDesktopManager => ApplicationManager.IsRemoteDesktopManager;

        /// <summary>
        /// True when either ApplicationManager flag is true.
        /// </summary>
        public bool IsRemoteDesktopManagerOrLauncher => ApplicationManager.IsRemoteDesktopManager || ApplicationManager.IsLauncher;

        public bool IsSleeping => ApplicationManager.IsSleeping;

        public string MemoryUsageText => ApplicationManager.MemoryUsageText;

        public string RunningSinceText => ApplicationManager.RunningSinceText;

        public string ServiceName => "ApplicationService";

        public long? StartupElapsedMilliseconds => ApplicationManager.StartupElapsedMilliseconds;

        /// <summary>
        /// Requires both that the lock service is not locked and that the DisableAppleScript option
        /// is off.
        /// </summary>
        public bool SupportAppleScript => !Kernel.LockService.IsLocked && !Kernel.OptionService.DisableAppleScript;

        public string Version => ApplicationManager.Version;


        public string DiagnoseCertificate(X509Certificate2 certificate, X509Chain chain, SslPolicyErrors? sslPolicyErrorsrrors) 
        {
            // Wraps the single certificate in a one-element collection, because the manager's
            // diagnosis takes a collection together with the chain and the optional policy errors.
            return ApplicationManager.DiagnoseCertificate(new X509Certificate2Collection(certificate), chain, sslPolicyErrorsrrors);
        }

        public static string DiagnoseCertificateInternal(X509Certificate certificate)
        {
            return ApplicationManager.DiagnoseCertificateInternal(certificate);
        }
        public void ApplicationLoaded()
        {
            ApplicationManager.ApplicationLoaded();
        }

        public void DoEvents()
        {
            ApplicationManager.DoEvents();
        }

        public void Exit()
        {
            ApplicationManager.DoExit();
        }

        /// <summary>
        /// The defaults exit, attend the exit, and save opened connections and options. All flags
        /// pass through unchanged.
        /// </summary>
        public bool ForceExit(ConnectionEngine engine, bool doExit = true, bool unattended = false, bool saveOpenedConnections = true, bool saveOptions = true)
        {
            return ApplicationManager.ForceExit(engine, doExit, unattended, saveOpenedConnections, saveOptions);
        }

        public int? InitializePhaseOne(string[] args)
        {
            return ApplicationManager.InitializePhaseOne(args);
        }

        public void InitializePhaseTwo(string[] args, bool firstLaunch = false)
        {
            ApplicationManager.InitializePhaseTwo(args, firstLaunch);
        }

        public bool IsProfileLevel(ProfilerLevel level)
        {
            return ProfileService.IsProfilerLevel(level);
        }

        /// <summary>
        /// As a validation callback, this applies ValidateCertificate with no host name and with
        /// prompting on.
        /// </summary>
        public bool OnServerCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            return ValidateCertificate(sender, certificate, chain, errors);
        }

        /// <summary>
        /// sender is accepted but not passed on. The manager prompts with the engine, certificate,
        /// chain, errors and host name.
        /// </summary>
        public bool ShowCertificatePrompt(ConnectionEngine engine, object sender, X509Certificate2 cert, X509Chain chain, SslPolicyErrors? sslPolicyErrors, string hostname)
        {
            return ApplicationManager.ShowCertificatePrompt(engine, cert, chain, sslPolicyErrors, hostname);
        }

        /// <summary>
        /// Shows the certificate dialog and maps the user's choice to a result. It returns true for
        /// a one-time or permanent accept and false otherwise, recording each rejected thumbprint
        /// with a timestamp.
        /// </summary>
        public bool ShowCertificatePrompt(ConnectionEngine engine, X509Certificate2 cert, X509Chain chain, SslPolicyErrors? sslPolicyErrorsrrors)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);


            // Stays Cancel unless the dialog assigns another value. Cancel matches no case, so it
            // records nothing and returns false.
            DialogResult result = DialogResult.Cancel;
            string hostname = string.Empty;
            
            try
            {
                cert.GetNameInfo(X509NameType.DnsName, false);
            }
            catch
            {
            }

            ThreadManager.Invoke(() => result = UIService.ShowCertificatePrompt(engine, cert, sslPolicyErrorsrrors));
            
            // The lock keeps these list and option updates apart from other code in this class
            // that holds certificateLock.
            lock (certificateLock)
            {
                switch (result)
                {
                    case DialogResult.OK: // Yes
                        knownCertificatesMemory.Add(cert.Thumbprint);
                        return true;

                    case DialogResult.Yes: // Always
                        // Yes adds the thumbprint to the sensitive options and saves them at once,
                        // so the choice is written out rather than kept only in memory.
                        OptionManager.OptionSensitive.ApplicationKnownCertificates.Add(cert.Thumbprint);
                        OptionManager.SaveOptionsSensitive();
                        return true;

                    case DialogResult.Abort: // Reject & close
                        // Abort requests application shutdown first. Whether or not a handler
                        // vetoes it, the thumbprint and time are still recorded as rejected and
                        // false is returned.
                        Application.Shutdown();
                        abortedCertificatesTimestamp = DateTime.Now;
                        // Abort support
                        abortedCertificates.Add(cert.Thumbprint);
                        break;

                    case DialogResult.No: // Reject
                        // No records the rejection with the current time but does not shut down.
                        abortedCertificatesTimestamp = DateTime.Now;
                        // Abort support
                        abortedCertificates.Add(cert.Thumbprint);
                        break;
                }
            }

            return false;
        }

        public void StartingApplication()
        {
            ApplicationManager.StartingApplication();
        }

        public bool ValidateCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors? errors = null, string hostname = null, bool prompt = true)
        {
            return ApplicationManager.ValidateCertificate(sender, certificate, chain, errors, hostname, prompt);
        }

        void LogCertificateValidation(X509Certificate2 certificate, X509Chain chain, SslPolicyErrors? sslPolicyErrorsrrors)
        {
            // Writes the certificate diagnosis to the log at Debug level.
            LogManager.LogDebug(DiagnoseCertificate(certificate, chain, sslPolicyErrorsrrors), DebugLevel.Debug);
        }
    }
}
