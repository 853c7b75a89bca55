/*
 * Keeps the process-wide client stack and the application lifecycle on AppKit. Clients are pushed
 * onto a locked stack, the top one is the active client, and each client's start is relayed to
 * internal subscribers and then to public ones. Run starts a one-second tick, sends TLS
 * certificate validation to ApplicationManager, loads localization and options, and hands control
 * to ServiceMediator. Shutdown asks every ShutdownRequested handler for consent and only then
 * stops the timer, the mediator and all clients. Certificate prompts waiting in a locked
 * dictionary are shown one per call.
 */
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Utils;
using Daldevel.RemoteDesktopManager.Kernel;
using AppKit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using Daldevel.Utils;

namespace Daldevel.RemoteDesktopManager.Services
{
	public static partial class Application
	{
		/// <summary>
		/// A handler returns false to veto shutdown.
		/// </summary>
		public delegate bool ShutdownRequestHandler();

		public static event Action<BaseClient> ClientAdded;

		/// <summary>
		/// Late subscribers miss nothing: on add, the handler is first called, under the stack
		/// lock, for every client on the stack that has already started, and only then attached for
		/// future starts.
		/// </summary>
		public static event Action<BaseClient> ClientStarted
		{
			add
			{
				lock (runningClients)
				{
					foreach (var client in runningClients)
					{
						if (client.IsStarted) 
							value(client);
					}
				}

				clientStarted += value;
			}
			remove
			{
				clientStarted -= value;
			}
		}

		public static event ShutdownRequestHandler ShutdownRequested;

		public static event Action Tick;

		/// <summary>
		/// Unlike ClientStarted, this does not replay clients that have already started. It is
		/// raised before ClientStarted for the same client.
		/// </summary>
		internal static event Action<BaseClient> ClientStartedInternal
		{
			add
			{
				clientStartedInternal += value;
			}
			remove
			{
				clientStartedInternal -= value;
			}
		}

		static readonly Dictionary<string, string> abortedCertificates = new Dictionary<string, string>();
		static readonly object certificateLock = new object();
		static readonly Dictionary<string, string> knownCertificatesMemory = new Dictionary<string, string>();

		/// <summary>
		/// Keyed by certificate thumbprint. Each value holds the certificate, its chain and the
		/// host name the prompt is for.
		/// </summary>
		static readonly Dictionary<string, Tuple<X509Certificate2, X509Chain, string>> pendingCertificatePrompts = new Dictionary<string, Tuple<X509Certificate2, X509Chain, string>>();
		/// <summary>
		/// The last client pushed is on top and counts as the active one. Every access locks this
		/// stack.
		/// </summary>
		static readonly Stack<BaseClient> runningClients = new Stack<BaseClient>();

		/// <summary>
		/// Set while ShowPendingCertificatePrompts runs, so that a nested call returns at once
		/// instead of showing a second prompt.
		/// </summary>
		private static bool checkingCertificatePrompts;
		private static DateTime abortedCertificatesTimestamp;
		private static bool shuttingDown;
		private static Timer timer;

		public static BaseClient ActiveClient
		{
			get
			{
				lock (runningClients)
				{
					// Stack.Peek throws InvalidOperationException when no client has been pushed.
					return runningClients.Peek();
				}
			}
		}

		public static bool ShuttingDown => shuttingDown;

		private static event Action<BaseClient> clientStarted;

		private static event Action<BaseClient> clientStartedInternal;

		public static void Initialise()
		{
            ServiceMediator.DefaultInitialise();

            ApplicationManager.DesignMode = false;
		}

		public static BaseClient PopClient()
		{
			lock (runningClients)
			{
				// This also throws on an empty stack. The client's Started handler stays attached,
				// so a later start is still relayed.
				return runningClients.Pop();
			}
		}

		public static void PushClient(BaseClient client)
		{
			lock (runningClients)
			{
				runningClients.Push(client);
				// RaiseOnClientStarted detaches itself on the first Started event, so each
				// client's start is relayed once.
				client.Started += RaiseOnClientStarted;
			}

			// Raised outside the lock, so ClientAdded handlers run without holding the stack lock.
			ClientAdded?.Invoke(client);
		}

		public static void Run()
		{
            // Fires LogicTick immediately and then every 1000 ms. The timer is kept in a field so
            // that Dispose can stop it.
            timer = new Timer(LogicTick, null, 0, 1000);

            InitializeSSLSupport();
            LocalizationManager.Initialize();

            NSWindow.TrackReleasedWhenClosed = true;

            OptionManager.LoadOptions();

            ServiceMediator.Run();
        }

		/// <summary>
		/// Shows at most one prompt per call. An entry is taken and removed under certificateLock,
		/// and the dialog is shown after the lock is released.
		/// </summary>
		public static void ShowPendingCertificatePrompts(ConnectionEngine engine, SslPolicyErrors? sslPolicyErrorsrrors)
		{
            EngineCurrencyManager.AssertNotNull(ref engine);


            if (checkingCertificatePrompts)
                return;

            checkingCertificatePrompts = true;

            try
            {
                Tuple<X509Certificate2, X509Chain, string> prompt;

                lock (certificateLock)
                {
                    // On an empty queue this returns here, and the finally block still clears the
                    // guard flag.
                    if (pendingCertificatePrompts.Count <= 0)
                        return;

                    prompt = pendingCertificatePrompts.First().Value;

                    // The key is the thumbprint, so removing by it keeps the same entry from being
                    // shown again.
                    pendingCertificatePrompts.Remove(prompt.Item1.Thumbprint);
                }
                // Show prompt
                var cert = prompt.Item1;
                var chain = prompt.Item2;
                var hostname = prompt.Item3;

                ShowCertificatePrompt(engine, cert, chain, sslPolicyErrorsrrors, hostname);
            }
            finally
            {
                checkingCertificatePrompts = false;
            }
        }

		public static void Shutdown()
		{
			ShutdownInternal();
		}

		/// <summary>
		/// Stops the tick timer first so that Tick no longer fires during teardown. Next it shuts
		/// down the mediator, then disposes the clients from the top of the stack down.
		/// </summary>
		private static void Dispose()
		{
            timer.Dispose();

            ServiceMediator.Shutdown();

            lock (runningClients)
			{
				while (runningClients.Count > 0)
				{
					// Calling Peek before Pop keeps the client on the stack, where ActiveClient
					// still returns it, while its own Dispose runs.
					runningClients.Peek().Dispose();
					runningClients.Pop();
				}
			}
		}

		private static void InitializeSSLSupport()
		{
			// ServicePointManager and HttpUtils get the same callback, so both validation paths
			// end in ApplicationManager.ValidateCertificate.
			ServicePointManager.ServerCertificateValidationCallback = OnServerCertificateValidationCallback;
			HttpUtils.ServerCertificateCustomValidationCallback = OnServerCertificateValidationCallback;
		}

		private static void LogicTick(object state)
		{
			Tick?.Invoke(); 
		}

		private static bool OnServerCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
		{
            return ApplicationManager.ValidateCertificate(sender, certificate, chain, errors);
		}

        /// <summary>
        /// Handlers are called one at a time in subscription order. The first false returns false
        /// and skips the rest. With no subscribers, shutdown goes ahead.
        /// </summary>
        private static bool OnShutdownRequest()
		{
			if (ShutdownRequested != null)
			{
				foreach (var @delegate in ShutdownRequested.GetInvocationList())
				{
					if (!((ShutdownRequestHandler)@delegate)())
						return false;
				}
			}

			return true;
		}

		private static void RaiseOnClientStarted(BaseClient client)
		{
			client.Started -= RaiseOnClientStarted;
			clientStartedInternal?.Invoke(client);
			clientStarted?.Invoke(client);
		}

		/// <summary>
		/// ShuttingDown is true only while the handlers are asked and, if none vetoes, while
		/// everything is disposed. It goes back to false in both cases.
		/// </summary>
		private static void ShutdownInternal()
		{
			shuttingDown = true;

			if (OnShutdownRequest())
			{
				Dispose();
			}

			shuttingDown = false;
		}
    }
}
