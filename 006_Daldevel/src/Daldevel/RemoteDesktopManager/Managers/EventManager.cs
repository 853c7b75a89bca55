/*
 * Decides whether a connection's session events may run, and runs them when the connection is
 * initialised, before connect, after connect, before disconnect and after disconnect.
 * RiskyEventsSettings merges the option, vault, root-connection and policy settings into one
 * level, taking the strictest one. Most public Execute* entry points pass through the same gates
 * in turn: CannotExecuteAnyCommands, a null-connection check, then CannotExecuteRiskyCommands.
 * Only then do they hand the event to Execute, which switches on the event type. Around that step
 * they add Wake-on-LAN, port knocking, check-in and typing macros; typing macros are fired later
 * by a timer. Accepted event hashes are shared state, kept in
 * OptionManager.OptionExtension.EventHash.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Business.Options;
using Daldevel.RemoteDesktopManager.Business.Connectors.Results;
using Daldevel.RemoteDesktopManager.Business.Connectors;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.Utils;
using Core;
using System.Timers;
using Daldevel.Images;
using System.Net.Sockets;
using Daldevel.RemoteDesktopManager.Data.Database;
using System.Net.Security;

namespace Daldevel.RemoteDesktopManager.Managers
{

    /// <summary>
    /// Holds no state of its own; every setting it reads comes from OptionManager, PolicyManager,
    /// the engine or the connection.
    /// </summary>
    public static class EventManager
    {



        /// <summary>
        /// <para>The highest security risk level applied by Options, Vault or Session is taken</para>
        /// </summary>
        public static RiskyEvents RiskyEventsSettings(ConnectionEngine engine)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            // A global option or policy switch ends the merge at once, whatever the vault or
            // session says.
            if (OptionManager.Options.DisableAllEvents || PolicyManager.Policy.ForceDisableAllSessionEvents)
                // no point to go further, if the Options or policy is disabling all, it takes precedence
                return RiskyEvents.AlwaysDisable;

            // A plain integer in the policy, traced below: 5 forces the root-connection setting to
            // be read, 4 forces AlwaysDisable, 3 forces UseRiskLevelDefinition and 2 forces
            // AlwaysPrompt; other values add no constraint.
            var forceExecution = PolicyManager.Policy.SessionEventsExecution;

            var optionSetting = OptionManager.Options.SessionRiskyEvents;
            var vaultSetting = engine.DataSourceSettings.RiskyEvents;

            // Stays at the default 0 when the root connection is not consulted or the engine has
            // none.
            RiskyEvents sessionSetting = 0;
            // The root connection's level is read only when the vault asks to inherit it or the
            // policy value is 5.
            if (vaultSetting == RiskyEvents.InheritFromRootConnection || forceExecution == 5)
            {
                if (engine.HasRootConnection)
                    sessionSetting = engine.RootConnection.RiskyEvents;
            }

            // The checks run from strictest to least strict, so the first match wins. For example,
            // with option AlwaysPrompt, vault AlwaysExecute and session UseRiskLevelDefinition,
            // the result is UseRiskLevelDefinition, because that test comes before the prompt
            // test.
            if (vaultSetting == RiskyEvents.AlwaysDisable || optionSetting == RiskyEvents.AlwaysDisable || sessionSetting == RiskyEvents.AlwaysDisable || forceExecution == 4)
                return RiskyEvents.AlwaysDisable;
            if (vaultSetting == RiskyEvents.UseRiskLevelDefinition || optionSetting == RiskyEvents.UseRiskLevelDefinition || sessionSetting == RiskyEvents.UseRiskLevelDefinition || forceExecution == 3)
                return RiskyEvents.UseRiskLevelDefinition;
            if (vaultSetting == RiskyEvents.AlwaysPrompt || optionSetting == RiskyEvents.AlwaysPrompt || sessionSetting == RiskyEvents.AlwaysPrompt || forceExecution == 2)
                return RiskyEvents.AlwaysPrompt;
            // Reached only when no source or policy value matched a stricter level, e.g. vault
            // InheritFromRootConnection with no root connection and option AlwaysExecute.
            return RiskyEvents.AlwaysExecute;
        }


        /// <summary>
        /// checks if user is warned and/ or accepted session commands execution. If the session commands have changed, he will be warned again
        /// </summary>
        public static void CheckEventSecurityWarning(ConnectionEngine engine, Connection connection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            // Only the AlwaysPrompt level leads to a warning; any other level returns without a
            // dialog and without touching the hash list.
            if (RiskyEventsSettings(engine) == RiskyEvents.AlwaysPrompt)
            {
                // Works on a list copy of the stored array; every change is written back as a new
                // array to persist it.
                var hashList = OptionManager.OptionExtension.EventHash.ToList();
                // The hash covers the whole serialized Events object, so changing any event
                // setting of the connection gives a new hash and a fresh warning.
                var stringHash = UnsafeEncryptionManager.CreateHash(SerializationManager.SaveObjectToString(connection.Events));

                foreach (var item in hashList)
                {
                    // A stored entry for this connection with an equal hash returns without
                    // asking. A differing hash is removed and persisted before the dialog is
                    // shown.
                    if (item.ConnectionGuid == connection.ID)
                    {
                        // we verify if the command line are the same
                        if (stringHash != item.Hash)
                        {
                            // not the same, we remove hash hence the user will be warned
                            hashList.Remove(item);
                            OptionManager.OptionExtension.EventHash = hashList.ToArray();

                            // Leaving the loop is required, since the list was just modified;
                            // continuing the foreach would throw InvalidOperationException.
                            break;
                        }

                        // same, he already excuted the command line so we let him do it
                        return;
                    }
                }


                // Yes stores the hash so later runs skip the dialog. No continues without storing,
                // so the user is asked again next time. Cancel aborts.
                var result = UIService.ShowYesNoCancelMessage(ImageResources.GetSectionImage("Warning"), MsgResources.EntryContainsCommandLineScriptEventDoYouWantToContinue, UIResources.lblContinueAndRemember, UIResources.lblContinue, UIResources.lblCancel);

                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    // user accepted, hence we add the hash in the list
                    EventHash eventHash = new EventHash { ConnectionGuid = connection.ID, Hash = stringHash };
                    hashList.Add(eventHash);

                    OptionManager.OptionExtension.EventHash = hashList.ToArray();
                }

                // Aborts by exception rather than by a return value, so the caller's connect path
                // has to catch UserCancelConnectionException.
                if (result == System.Windows.Forms.DialogResult.Cancel)
                {
                    // user canceled, we don't connect
                    throw new UserCancelConnectionException();
                }
            }
        }



        /// <summary>
        /// returns whether there are any risky event security or not
        /// </summary>
        public static bool ContainsRiskyEvent(Connection connection)
        {
            // Returns true at the first of the four event slots whose type IsRiskyEvent accepts
            // (command line, script file or embedded PowerShell).
            if (IsRiskyEvent(connection.Events.AfterConnectionEvent))
                return true;

            if (IsRiskyEvent(connection.Events.AfterDisconnectionEvent))
                return true;

            if (IsRiskyEvent(connection.Events.BeforeConnectionEvent))
                return true;

            if (IsRiskyEvent(connection.Events.BeforeDisconnectionEvent))
                return true;

            return false;
        }



        /// <summary>
        /// executes the OnAfterConnect command
        /// </summary>
        public static bool ExecuteOnAfterConnect(ConnectionEngine engine, Connection connection)
        {
            // The disable test comes before the null test, so a null connection yields true when
            // all events are disabled and false otherwise.
            if (CannotExecuteAnyCommands(engine))
            {
                LogIgnoredSessionsEvents();
                return true;
            }

            if (connection == null)
                return false;

            // Skipped events still count as success. Returning here also skips the typing macro
            // below.
            if (CannotExecuteRiskyCommands(engine, connection.Events.AfterConnectionEvent))
            {
                LogIgnoredSessionsEvents();
                return true;
            }

            var connectionEventInfo = connection.Events.GetAfterConnectEvent();

            // The result of Execute is ignored; once the gates pass, this method returns true even
            // if the command failed.
            Execute(engine, connectionEventInfo, connection);

            // The macro is only scheduled here; MacroExecutionTimer types it after the configured
            // delay.
            if (connection.Events.AfterConnectionTypingMacroEnabled)
                ExecuteTypingMacro(engine, connection);

            return true;
        }



        /// <summary>
        /// executes the OnAfterDisconnect command
        /// </summary>
        public static bool ExecuteOnAfterDisconnect(ConnectionEngine engine, Connection connection, ConnectionWatcher connectionWatcher)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            if (CannotExecuteAnyCommands(engine))
            {
                LogIgnoredSessionsEvents();
                return true;
            }

            if (connection == null)
                return false;

            if (CannotExecuteRiskyCommands(engine, connection.Events.AfterDisconnectionEvent))
            {
                LogIgnoredSessionsEvents();
                return true;
            }

            var connectionEventInfo = connection.Events.GetAfterDisconnectEvent();

            // Check-in happens before the event command runs. It uses the connection found by ID
            // in the data source engine, not necessarily the instance passed in.
            ActionService.CheckInAutomatically(engine, EngineCurrencyManager.DataSourceEngine.FindConnection(connection.ID), connectionWatcher);

            var execute = Execute(engine, connectionEventInfo, connection);

            // Port knocks run whatever the event result was; that result is still what the method
            // returns.
            var portKnocks = connection.Events.AfterDisconnectionPortKnocks;

            if (!ArrayUtils.IsNullOrEmpty(portKnocks))
            {
                // Knocks are sent in ascending SortPriority order, each as a port and protocol
                // pair; e.g. priorities 2 (port 7000) and 1 (port 8000) knock 8000 then 7000.
                PortKnockManager.Knock(new PortKnockManager.KnockInfo(connection.Host, portKnocks.OrderBy(x => x.SortPriority)
                                                               .Select(x => (x.Port, x.ToSocketProtocolType()))
                                                               .ToArray()));
            }

            return execute;
        }



        /// <summary>
        /// True only for AlwaysDisable; AlwaysPrompt and UseRiskLevelDefinition are left to other
        /// checks.
        /// </summary>
        private static bool CannotExecuteAnyCommands(ConnectionEngine engine)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            RiskyEvents setting = RiskyEventsSettings(engine);

            if (setting == RiskyEvents.AlwaysDisable)
                return true;

            return false;
        }


        /// <summary>
        /// Message boxes, macros and clipboard events are never blocked here, only the three risky
        /// types. AlwaysPrompt and AlwaysExecute let risky events through.
        /// </summary>
        private static bool CannotExecuteRiskyCommands(ConnectionEngine engine, ConnectionEventType connectionEvent)
        {
            if (!IsRiskyEvent(connectionEvent))
                return false;

            // Short-circuits before RiskyEventsSettings is computed; policy value 3 blocks risky
            // events just as UseRiskLevelDefinition does.
            if (PolicyManager.Policy.SessionEventsExecution == 3)
                return true;

            RiskyEvents setting = RiskyEventsSettings(engine);

            if (setting == RiskyEvents.UseRiskLevelDefinition)
                return true;

            return false;
        }


        /// <param name="engine">The connection engine</param>
        /// <param name="info">The event information</param>
        /// <param name="connection">The connection being executed</param>
        /// <param name="prompt">Only use to send command information trough environment variables</param>
        private static bool Execute(ConnectionEngine engine, ConnectionEventInfo info, Connection connection, OpenSessionComment prompt = null)
        {
            // A missing event info returns false. ExecuteOnBeforeDisconnect passes this on as its
            // own result, while ExecuteOnAfterConnect ignores it.
            if (info == null)
                return false;

            EngineCurrencyManager.AssertNotNull(ref engine, true);

            switch (info.EventType)
            {
                case ConnectionEventType.None:
                    return true;
                case ConnectionEventType.EmbeddedPowerShellScript:
                    // This escaped copy (double quotes backslashed, newlines turned into
                    // semicolons) is used only for the variable test and the in-process runtime.
                    string powerScript = info.EmbeddedPowerShellScript.Replace("\"", "\\\"").Replace("\n", ";");



                    // "$RDM" is matched case-sensitively and "$connection" case-insensitively.
                    // Otherwise the original script goes to pwsh inside single quotes: newlines
                    // become semicolons and each quote becomes '\'' — echo 'hi' turns into pwsh -c
                    // 'echo '\''hi'\'''.
                    if (powerScript.Contains("$RDM") || powerScript.Contains("$connection", StringComparison.OrdinalIgnoreCase))
                    {
                        // The script uses the RDM environment. We must use our own runtime
                        PowerShellManager.RunScript(engine, connection, prompt, powerScript);
                    }
                    else
                    {
                        // pwsh is very picky about how it has to be executed
                        BusinessHelper.RunCommandLine(engine, "pwsh -c '" + info.EmbeddedPowerShellScript.Replace("\n", ";").Replace("'", "'\\''") + "'", info.UseDefaultWorkingDirectory, waitForExit: info.WaitForExit, timeout: info.Timeout, runAsAdmin: info.RunAsAdmin, validateResult: true, pause: info.Pause, waitBeforeStart: info.WaitBeforeStart);
                    }
                    // Both PowerShell paths report success whatever the script did, unlike the
                    // command-line cases below.
                    return true;
                case ConnectionEventType.CommandLine:
                    // CommandLine and ScriptFile return RunCommandLine's own result, with result
                    // validation turned on.
                    return BusinessHelper.RunCommandLine(engine, info.CommandLine, info.UseDefaultWorkingDirectory, waitForExit: info.WaitForExit, timeout: info.Timeout, runAsAdmin: info.RunAsAdmin, validateResult: true, pause: info.Pause, waitBeforeStart: info.WaitBeforeStart);
                case ConnectionEventType.ScriptFile:
                    // The script file name is passed as the whole command line, with no
                    // interpreter in front of it.
                    return BusinessHelper.RunCommandLine(engine, info.ScriptFileName, info.UseDefaultWorkingDirectory, waitForExit: info.WaitForExit, timeout: info.Timeout, runAsAdmin: info.RunAsAdmin, validateResult: true, pause: info.Pause, waitBeforeStart: info.WaitBeforeStart);
                case ConnectionEventType.MessageBox:
                    // An empty message shows nothing but still counts as success.
                    if (!string.IsNullOrEmpty(info.PromptMessage))
                        UIService.ShowMessage(info.PromptMessage);
                    return true;
                case ConnectionEventType.Macro:
                    // An ID that resolves to no connection is treated as success, silently.
                    var macroScriptConnection = engine.FindConnection(info.MacroScriptConnectionID);

                    if (macroScriptConnection is null)
                        return true;

                    // Temporary access is only checked when the role denies Execute, because of
                    // the &&; either one allows the macro.
                    if (!engine.Role.CanExecute(macroScriptConnection) && TemporaryAccessManager.ValidateTemporaryAccess(engine, macroScriptConnection, SecurityRoleRight.Execute) != TemporaryAccessResult.Success)
                    {
                        UIService.ShowErrorMessage(string.Format(MsgResources.UnableToExecuteMacroXYouDoNotHaveTheRequiredRights, macroScriptConnection.GetNameFormatted(engine)));
                        return false;
                    }

                    // The macro connection runs against the connection that raised the event.
                    ActionService.ExecuteMacroScriptTool(engine, connection, macroScriptConnection);
                    return true;
                case ConnectionEventType.CopyToClipboard:
                    // Variables are expanded against the engine before the text reaches the
                    // clipboard.
                    var expend = VariableManager.ExpandVariables(engine, info.CopyToClipboard);
                    ClipboardManager.Copy(engine, expend);
                    return true;
                default:
                    // Unlisted event types are treated as success.
                    return true;
            }
        }


        /// <summary>
        /// executes the OnBeforeConnect command
        /// </summary>
        public static bool ExecuteOnBeforeConnect(ConnectionEngine engine, Connection connection, OpenSessionComment prompt)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            if (CannotExecuteAnyCommands(engine))
            {
                LogIgnoredSessionsEvents();
                return true;
            }

            if (connection == null)
                return false;

            if (CannotExecuteRiskyCommands(engine, connection.Events.BeforeConnectionEvent))
            {
                LogIgnoredSessionsEvents();
                return true;
            }

            var connectionEventInfo = connection.Events.GetBeforeConnectEvent();
            // Only this entry point passes the prompt on, so a before-connect PowerShell script
            // can receive it.
            var eventExecution = Execute(engine, connectionEventInfo, connection, prompt);

            // Power-on runs after the event command. A failure here returns false even if the
            // command succeeded.
            switch (connection.Events.BeforeConnectionPowerOnMode)
            {
                case BeforeConnectionPowerOnMode.WakeOnLAN:
                {
                    // If the wake-up call fails, the method stops before port scanning and port
                    // knocking.
                    if (!PingManager.WakeUp(connection))
                    {
                        UIService.ShowErrorMessage(MsgResources.WakeOnLANFailedPleaseVerifyYourSettings);
                        return false;
                    }

                    // A HostPort below 1 means the connection type's default port; HostPort 3390
                    // is scanned as 3390.
                    var port = connection.HostPort < 1 ? ConnectionTypeManager.GetDefaultPort(engine, connection) : connection.HostPort;
                    var portScanResult = false;

                    UIService.ShowWaitProgress($"{MsgResources.TryingToReachHostOnPortX.Format(port)}", () =>
                    {
                        int intentCount = 0;
                        // intentCount starts at 0 and the loop runs while it is at most the retry
                        // count. A retry count of 2 gives up to 3 scans, ending early on the first
                        // success.
                        while (!portScanResult && intentCount <= connection.Events.BeforeConnectionWOLRetryCount)
                        {
                            intentCount++;
                            portScanResult = PingManager.ExecutePortScan(connection.Host, port, connection.Events.BeforeConnectionWOLPortScanTimeout);
                        }
                    });


                    // The flag is the one set by the closure above; false means no scan reached
                    // the host.
                    if (!portScanResult)
                    {
                        UIService.ShowErrorMessage(MsgResources.TheHostIsUnreachableOnPortX.Format(port));
                        return false;
                    }
                    // Only WakeOnLAN has handling; every other power-on mode falls through to the
                    // knocks.
                    break;
                }
            }



            var portKnocks = connection.Events.BeforeConnectionPortKnocks;

            if (!ArrayUtils.IsNullOrEmpty(portKnocks))
            {
                int displayTime;

                // An interval setting of 1 selects the explicit millisecond value; any other value
                // is taken as seconds, so 5 becomes 5000 ms and 0 stays 0.
                if (connection.Events.BeforeConnectionPortKnockInterval == 1)
                    displayTime = connection.Events.BeforeConnectionPortKnockIntervalMilliseconds;
                else
                    displayTime = connection.Events.BeforeConnectionPortKnockInterval * 1000;

                // Unlike the after-disconnect knocks, the array is passed unsorted, along with a
                // verbose level and one protocol for all knocks.
                PortKnockManager.Knock(new PortKnockInfo {
                                                             Host = connection.Host,
                                              Knocks = connection.Events.BeforeConnectionPortKnocks,
                                              VerboseLevel = connection.Events.BeforeConnectionPortKnockVerboseLevel,
                                              Interval = displayTime,
                                              Protocol = connection.Events.BeforeConnectionPortKnockProtocol
                                                         });
            }


            // Wake-on-LAN and knocks can only turn the result into false by their early returns;
            // otherwise the event command's result is returned.
            return eventExecution;
        }



        /// <summary>
        /// executes the OnBeforeDisconnect command
        /// </summary>
        public static bool ExecuteOnBeforeDisconnect(ConnectionEngine engine, Connection connection)
        {
            // The null check comes first here, so a null connection gives false even when all
            // events are disabled.
            if (connection == null)
                return false;

            EngineCurrencyManager.AssertNotNull(ref engine, true);

            if (CannotExecuteAnyCommands(engine))
            {
                LogIgnoredSessionsEvents();
                return true;
            }

            if (CannotExecuteRiskyCommands(engine, connection.Events.BeforeDisconnectionEvent))
            {
                LogIgnoredSessionsEvents();
                return true;
            }

            var connectionEventInfo = connection.Events.GetBeforeDisconnectEvent();

            // Returns the event command's result directly.
            return Execute(engine, connectionEventInfo, connection);
        }




        /// <summary>
        /// execute action on connection initiate
        /// </summary>
        public static bool ExecuteOnConnectionInit(ConnectionEngine engine, Connection connection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            if (CannotExecuteAnyCommands(engine))
            {
                LogIgnoredSessionsEvents();
                return true;
            }

            if (connection == null)
                return false;

            // When the message is set to appear late, nothing is shown at init and the call
            // succeeds.
            if (connection.Events.BeforeConnectionPromptMessageLate)
                return true;

            // The success of the init step depends on the prompt's result, so a declined prompt
            // makes this return false.
            return PromptBeforeConnectionMessage(engine, connection);
        }


        public static void ExecuteTypingMacro(ConnectionEngine engine, Connection connection)
        {
            // Stops early when the selected source (embedded text or referenced ID) is empty. Any
            // other mode goes on to the timer.
            if (connection.Events.AfterConnectionMode == AfterConnectionMacroMode.Embedded && string.IsNullOrEmpty(connection.Events.AfterConnectionTypingMacro))
                return;

            if (connection.Events.AfterConnectionMode == AfterConnectionMacroMode.Reference && string.IsNullOrEmpty(connection.Events.AfterConnectionTypingMacroID))
                return;

            // A new timer is created on every call and is not disposed here.
            var executeTimer = new MacroExecutionTimer(connection);

            executeTimer.Elapsed += ExecuteTimer_Elapsed;

            // The delay is in seconds; non-ChromeEmbedded connections get 500 ms more, so 2 s
            // becomes 2500 ms.
            var delay = connection.Events.AfterConnectionTypingMacroInitialDelay * 1000;

            if (connection.ConnectionType != ConnectionType.ChromeEmbedded)
                delay += 500;

            // System.Timers.Timer rejects an interval of 0, so a ChromeEmbedded connection with no
            // delay uses 100 ms.
            executeTimer.Interval = delay == 0 ? 100 : delay;
            // Elapsed fires on a thread-pool thread, and AutoReset is true by default, so the
            // handler has to stop the timer itself.
            executeTimer.Start();
        }

        private static void ExecuteTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            var timer = sender as System.Timers.Timer;

            // Stopping first keeps the auto-resetting timer from typing the macro again.
            timer.Stop();

            // Only a MacroExecutionTimer carries the connection the macro belongs to.
            if (!(timer is MacroExecutionTimer customTimer))
                return;


            // The engine used is whichever is current when the timer fires, not the one given to
            // ExecuteTypingMacro.
            switch (customTimer.Connection.Events.AfterConnectionMode)
            {
                case AfterConnectionMacroMode.Embedded:
                    // The tray balloon can be turned off by option; the macro is typed either way.
                    if (!OptionManager.Options.DisableExecuteTypingMacroBalloon)
                    {
                        var notification = string.Format(MsgResources.ExecutingMacroForX, customTimer.Connection.GetNameFormatted(EngineCurrencyManager.CurrentEngine));
                        TrayNotifierManager.ShowStatusToolTip(ApplicationService.ApplicationName, notification, ImageResources.RibbonExecuteMacroLarge);
                    }

                    // Password variables are sent only if both the connection and the data source
                    // context allow it.
                    SendKeyManager.Send(EngineCurrencyManager.CurrentEngine, customTimer.Connection.Events.AfterConnectionTypingMacro, customTimer.Connection.Events.AfterConnectionTypingMacroDelayValue,
                        customTimer.Connection.Events.AfterConnectionTypingMacroCommandDelayValue, customTimer.Connection, customTimer.Connection.AllowPasswordVariable && ConnectionManager.DataSource.Context.AllowSendKeyPassword);

                    break;

                case AfterConnectionMacroMode.Reference:
                    // Reference mode looks the macro up by ID in the data source engine when the
                    // timer fires.
                    var macro = EngineCurrencyManager.DataSourceEngine.FindConnection(customTimer.Connection.Events.AfterConnectionTypingMacroID);
                    ActionService.ExecuteTypingMacro(EngineCurrencyManager.CurrentEngine, macro);
                    break;
            }
        }

        /// <summary>
        /// returns the <see cref="EventMessagePromptMode"/> mode to use according to the local event message prompt mode and the option setting
        /// </summary>
        public static EventMessagePromptMode GetBeforeConnectionEventMessagePromptMode(Connection connection)
        {
            // A null connection falls back to the option-setting mode.
            if (connection == null)
                return EventMessagePromptMode.UsingOptionSetting;

            // Popup and Input are kept as they are. Any other local value, UsingOptionSetting
            // included, is replaced by the global option.
            switch (connection.Events.BeforeConnectionMessagePromptMode)
            {
                case EventMessagePromptMode.Popup:
                    return EventMessagePromptMode.Popup;
                case EventMessagePromptMode.Input:
                    return EventMessagePromptMode.Input;
                default:
                    return OptionManager.Options.BeforeConnectionEventMessagePromptMode;
            }
        }


        /// <summary>
        /// Only these three types can run arbitrary commands. All other types pass the risky-event
        /// gates.
        /// </summary>
        public static bool IsRiskyEvent(ConnectionEventType eventType)
        {
            if (eventType == ConnectionEventType.CommandLine
                || eventType == ConnectionEventType.ScriptFile
                || eventType == ConnectionEventType.EmbeddedPowerShellScript)
                return true;

            return false;
        }


        /// <summary>
        /// Every gate that skips events logs the same debug line.
        /// </summary>
        private static void LogIgnoredSessionsEvents()
        {
            LogManager.LogDebug("Ignored session's events");
        }




        /// <summary>
        ///     Prompts the message box for the current event (the back color / font is set according to event back color / font)
        ///     Should display information only. Command execution should be done in the next event (so the user is aware before)
        /// </summary>
        public static bool PromptBeforeConnectionMessage(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
                return false;

            EngineCurrencyManager.AssertNotNull(ref engine, true);

            // Sensitive properties and passwords are resolved before the event fields below are
            // read.
            if (engine.DataSource.MustResolveSensitiveProperties)
                ActionService.ResolveSensitivesAndPasswords(engine, connection);

            var events = connection.Events;
            var eventType = GetBeforeConnectionEventMessagePromptMode(connection);
            switch (eventType)
            {
                case EventMessagePromptMode.UsingOptionSetting:
                case EventMessagePromptMode.Popup:
                    // A message with no pass code gives a plain message and true. Any pass code
                    // leads to the full prompt, whose result is returned. Both empty shows nothing
                    // and returns true.
                    if (!string.IsNullOrEmpty(events.BeforeConnectionPromptMessage) && string.IsNullOrEmpty(events.BeforeConnectionPassCode))
                        UIService.ShowMessage(events.BeforeConnectionPromptMessage);

                    else if (!(string.IsNullOrEmpty(events.BeforeConnectionPromptMessage) && string.IsNullOrEmpty(events.BeforeConnectionPassCode)))
                        return UIService.PromptBeforeConnectionMessage(engine, events);
                    break;
                
                // Input mode applies only to a MessageBox before-connection event. Otherwise it
                // leaves the switch and returns true without prompting.
                case EventMessagePromptMode.Input when connection.Events.BeforeConnectionEvent == ConnectionEventType.MessageBox:
                    var resultInput = UIService.PromptBeforeConnectionMessageWithVariable(engine, events, EventMessagePromptMode.Input);
                    if (resultInput.Canceled)
                        return false;
                    
                    // The entered value is stored on the events as a (true, value) pair for later
                    // steps; a cancel returns false before anything is stored.
                    connection.Events.BeforeConnectionPromptVariable = (true, resultInput.Variable);
                    break;
            }
            return true;
        }


        /// <summary>
        /// Carries the connection so that the shared Elapsed handler can recover it from the
        /// sender.
        /// </summary>
        private class MacroExecutionTimer : System.Timers.Timer
        {
            private readonly Connection connection;
            public MacroExecutionTimer(Connection connection)
            {
                this.connection = connection;
            }

            public Connection Connection => connection;
        }
    }

}
