/*
 * Turns a macro string into keystrokes, sending them either to a terminal session or to the
 * focused application through a keyboard simulator and SendKeys. The public Send overloads check
 * macOS accessibility trust, then SendInternal fills credential placeholders and variables.
 * Terminal-capable connections get the whole text as a script. Other text is cut into tokens by
 * SplitCommandsByWindowTag and by SplitCommands, a character parser built on CharReader, ReadBrace
 * and ReadParenthese, and ProcessCommand plays the tokens on a background thread. Modifier tokens
 * pile up in the static currentModifierKeyCodes list until a key uses them. ExtractCommands
 * separately splits text on Ctrl-Alt-Del markers into VNCCommand items.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class SendKeyManager
    {
        /// <summary>
        /// One piece of a split sequence: either literal text to type or a Ctrl-Alt-Del command, as
        /// produced by ExtractCommands.
        /// </summary>
        public sealed class VNCCommand
        {
            public enum CommandType
            {
                Text,
                CtrlAltDelete
            }

            public VNCCommand(string text)
            {
                Text = text;
                Type = CommandType.Text;
            }

            /// <summary>
            /// Used for non-text commands, so Text stays null here.
            /// </summary>
            public VNCCommand(CommandType type)
            {
                Type = type;
            }

            public string Text { get; set; }
            public CommandType Type { get; set; }
        }

        /// <summary>
        /// Native macOS accessibility check; CheckAccessibilityPermissions uses it to decide
        /// whether simulated input may be sent at all.
        /// </summary>
        [DllImport("/System/Library/Frameworks/ApplicationServices.framework/Frameworks/HIServices.framework/HIServices")]
        static extern bool AXIsProcessTrusted();

        /// <summary>
        /// Records the start index of every case-insensitive occurrence of both markers, then walks
        /// those indexes in ascending order, emitting the text between markers as Text commands and
        /// each marker as CtrlAltDelete. Example: "ab{CTRL-ALT-DEL}cd" finds the 14-character
        /// marker at index 2 and yields Text "ab", CtrlAltDelete, then Text "cd".
        /// </summary>
        public static VNCCommand[] ExtractCommands(string sequence)
        {
            // Null or empty input yields an empty array rather than a single empty Text command.
            if (string.IsNullOrEmpty(sequence))
            {
                return [];
            }

            var commandsToLookup = new[]
            {
                "{CTRL-ALT-DEL}", "^%{DEL}"
            };


            // Keyed by start index, with the marker text kept so the loop below knows how many
            // characters to skip; the two markers begin with different characters, so they never
            // share an index.
            var posAndCommand = new System.Collections.Generic.Dictionary<int, (VNCCommand.CommandType, string)>();
            foreach (var command in commandsToLookup)
            {
                var curIndex = sequence.IndexOf(command, 0, StringComparison.OrdinalIgnoreCase);
                while (curIndex != -1)
                {
                    posAndCommand[curIndex] = (VNCCommand.CommandType.CtrlAltDelete, command);
                    // Searching resumes one character past the last match, so repeated markers are
                    // all found.
                    curIndex = sequence.IndexOf(command, curIndex + 1, StringComparison.OrdinalIgnoreCase);
                }
            }

            // With no marker the whole input comes back unchanged as one Text command.
            if (posAndCommand.Count < 1)
            {
                return [new VNCCommand(sequence)];
            }

            var result = new System.Collections.Generic.List<VNCCommand>();
            int curChar = 0;
            foreach (var kp in posAndCommand.OrderBy(c => c.Key))
            {
                var text = sequence.Substring(curChar, kp.Key - curChar);
                // Adjacent markers or a marker at index 0 leave an empty gap, which is skipped
                // instead of producing an empty Text command.
                if (!string.IsNullOrEmpty(text))
                {
                    result.Add(new VNCCommand(text));
                }

                result.Add(new VNCCommand(kp.Value.Item1));
                // Advances by the length of the marker actually found, so "^%{DEL}" (7 characters)
                // and "{CTRL-ALT-DEL}" are both consumed whole.
                curChar = kp.Key + kp.Value.Item2.Length;
            }

            // Any text after the last marker becomes a final Text command.
            if (curChar < sequence.Length)
            {
                result.Add(new VNCCommand(sequence.Substring(curChar)));
            }

            return result.ToArray();
        }

        /// <summary>
        /// Sets the SendKeys entry in the application settings to SendInput; any exception is
        /// logged and not rethrown, so callers continue either way.
        /// </summary>
        public static void InitSendInput()
        {
            try
            {
                System.Configuration.ConfigurationManager.AppSettings.Set("SendKeys", "SendInput");
            }
            catch (Exception e)
            {
                LogManager.LogSilentError(e, true);
            }
        }

        /// <summary>
        /// Resolved once from the service container when the class is initialized and shared by
        /// every send in the process.
        /// </summary>
        private static readonly Daldevel.RemoteDesktopManager.BaseKeyboardSimulator keyboardSimulator = ServiceContainer.Resolve<Daldevel.RemoteDesktopManager.BaseKeyboardSimulator>();

        public static Daldevel.RemoteDesktopManager.BaseKeyboardSimulator KeyboardSimulator => keyboardSimulator;

        /// <summary>
        /// Static and shared across runs: modifier tokens add to it, and Enter, Tab and
        /// SendModifiedKeyStroke clear it after using it, so a modifier applies to the next key
        /// token only.
        /// </summary>
        private static readonly System.Collections.Generic.List<Daldevel.RemoteDesktopManager.VirtualKeyCode> currentModifierKeyCodes = [];

        /// <summary>
        /// Exact tokens treated as modifiers; ProcessCommand compares whole tokens against this
        /// list and also searches longer tokens for these substrings.
        /// </summary>
        private static readonly string[] ModifierKeyStrings =
        [
            "{SHIFT}", "{LSHIFT}", "{RSHIFT}",
            "{CTRL}", "{LCTRL}", "{RCTRL}",
            "{ALT}", "{LALT}", "{RALT}",
            "{LWIN}", "{RWIN}"
        ];

        // https://eastmanreference.com/complete-list-of-applescript-key-codes
        // https://docs.avca.buffalo.edu/UI/n-30_0/kb-script/virtual-key-codes.html
        private static readonly System.Collections.Generic.Dictionary<char, int> macVKCodes = new()
        {
            {'A', 0x00}, {'B', 0x0B}, {'C', 0x08}, {'D', 0x02},
            {'E', 0x0E}, {'F', 0x03}, {'G', 0x05}, {'H', 0x04},
            {'I', 0x22}, {'J', 0x26}, {'K', 0x28}, {'L', 0x25},
            {'M', 0x2E}, {'N', 0x2D}, {'O', 0x1F}, {'P', 0x23},
            {'Q', 0x0C}, {'R', 0x0F}, {'S', 0x01}, {'T', 0x11},
            {'U', 0x20}, {'V', 0x09}, {'W', 0x0D}, {'X', 0x07},
            {'Y', 0x10}, {'Z', 0x06},
        };

        /// <summary>
        /// Uses the current engine and a fixed 300 ms value for {DELAY} tokens.
        /// </summary>
        public static void Send(string sequence)
        {
            Send(EngineCurrencyManager.CurrentEngine, sequence, 300);
        }

        /// <summary>
        /// Goes straight to SendInternal with a null engine, so this overload skips the
        /// accessibility check.
        /// </summary>
        public static void Send(string sequence, int delay)
        {
            SendInternal(null, sequence, delay);
        }

        /// <summary>
        /// Returns without sending anything when accessibility is not granted; the user is prompted
        /// inside CheckAccessibilityPermissions.
        /// </summary>
        public static void Send(ConnectionEngine engine, string sequence, int delay, int commandDelay = 50, Business.Connection connection = null, bool includePassword = false, bool isShortcutMacro = false, bool forceSendKeys = false)
        {
            if (!CheckAccessibilityPermissions())
            {
                return;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, true);

            SendInternal(engine, sequence, delay, commandDelay, connection, includePassword, isShortcutMacro, forceSendKeys);
        }

        /// <summary>
        /// Does the work for every Send overload: substitutes placeholders unless this is a
        /// shortcut macro, then either runs a terminal script or tokenizes and queues keystrokes;
        /// with no terminal, it returns before any key is typed.
        /// </summary>
        public static void SendInternal(ConnectionEngine engine, string sequence, int delay, int commandDelay = 50, Business.Connection connection = null, bool includePassword = false, bool isShortcutMacro = false, bool forceSendKeys = false)
        {
            // Null or empty sequences send nothing and leave the connection untouched.
            if(string.IsNullOrEmpty(sequence))
            {
                return;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, false);

            // Putty connections with SubMode 1, 2 or 3 are changed in place to the matching SSH,
            // Telnet or Serial terminal type and given a terminal built from their Putty settings,
            // so the caller's object is modified; other submodes stay Putty.
            if (connection is { ConnectionType: ConnectionType.Putty })
            {
                switch (connection.SubMode)
                {
                    case 1:
                        connection.ConnectionType = ConnectionType.DaldevelSshTerminal;
                        connection.Terminal = connection.Putty.ToTerminalConnection();
                        break;
                    case 2:
                        connection.ConnectionType = ConnectionType.DaldevelTelnetTerminal;
                        connection.Terminal = connection.Putty.ToTerminalConnection();
                        break;
                    case 3:
                        connection.ConnectionType = ConnectionType.DaldevelSerialTerminal;
                        connection.Terminal = connection.Putty.ToTerminalConnection();
                        break;
                }
            }

            // Chooses the route below: terminal script when supported, simulated keystrokes
            // otherwise.
            bool isTerminal = DaldevelTerminalManager.IsTerminalScriptSupported(connection);

            // Shortcut macros bypass all placeholder and variable substitution and are sent as
            // written.
            if (!isShortcutMacro)
            {
                var userCredential = new Business.CredentialInfo();

                if (connection != null)
                {
                    // Credentials are resolved only when there is a connection and one of the
                    // three placeholders is present; otherwise userCredential stays a fresh, empty
                    // CredentialInfo.
                    bool contains = sequence.Contains("$USERNAME$") || sequence.Contains("$DOMAIN$") || sequence.Contains("$PASSWORD$");

                    if (contains)
                    {
                        userCredential = CredentialTypeManager.GetCredentialResolved(engine, connection, new Business.CredentialResolveParameters(connection) { Destination = CredentialRepositoryDestination.None }, null, null);
                    }
                }

                // The ExtractUserName fallback runs only if credential resolution returned null;
                // with no connection the empty CredentialInfo is used as-is.
                if (sequence.Contains("$USERNAME$"))
                {
                    string userName = userCredential != null ? userCredential.UserName : ConnectionManager.ExtractUserName(engine, connection, false);
                    sequence = sequence.Replace("$USERNAME$", userName);
                }

                if(sequence.Contains("$DOMAIN$"))
                {
                    string domain = userCredential != null ? userCredential.Domain : ConnectionManager.ExtractDomain(engine, connection, false);
                    sequence = sequence.Replace("$DOMAIN$", domain);
                }

                // Without includePassword the $PASSWORD$ text is left in place and passed on to
                // variable replacement.
                if (includePassword && sequence.Contains("$PASSWORD$"))
                {
                    string password = userCredential != null ? userCredential.Password : ConnectionManager.ExtractPassword(engine, connection, CredentialResolveMode.JsonMacro, false);
                    password = Kernel.ActionService.ResolveSensitiveOrPassword(engine, password);
                    sequence = sequence.Replace("$PASSWORD$", password);
                }

                // Unlike $PASSWORD$, this substitution does not depend on includePassword, only on
                // a connection being present.
                if(sequence.Contains("$MACRO_PASSWORD$") && connection != null)
                {
                    string password = connection.Events.AfterConnectionTypingMacroPassword;
                    password = Kernel.ActionService.ResolveSensitiveOrPassword(engine, password);
                    sequence = sequence.Replace("$MACRO_PASSWORD$", password);
                }

                // The final argument is true only when the sequence is not XML.
                sequence = VariableManager.ReplaceVariables(engine, sequence, connection, VariableManager.VariableContext.Macro, includePassword, !SerializationManager.IsXml(sequence));
            }

            if (isTerminal)
            {
                // The whole sequence is handed to the terminal manager as a single script entry
                // with the same delay.
                DaldevelTerminalManager.ExecuteTerminalScript(engine, connection, [sequence], delay);
            }
            else
            {
                // A '{' with no '}' anywhere is escaped to "{{}" so it is treated as a literal
                // brace; for example "a{b" becomes "a{{}b".
                if (sequence.Contains('{') && !sequence.Contains('}'))
                {
                    sequence = sequence.Replace("{", "{{}");
                }

                // Window tags are split out first and kept as single tokens; only the text around
                // them goes through SplitCommands.
                var commandsTmp = SplitCommandsByWindowTag(sequence);
                var commandsList = new System.Collections.Generic.List<string>();
                foreach (var commandTmp in commandsTmp)
                {
                    if (commandTmp.Contains("{WINDOW:", StringComparison.OrdinalIgnoreCase))
                    {
                        commandsList.Add(commandTmp);
                    }
                    else
                    {
                        commandsList.AddRange(SplitCommands(commandTmp));
                    }
                }

                var commands = commandsList.ToArray();

                //must be called from current 'thread' so the current process has the required permission.
                ThreadManager.ExecuteInBackground(_ => { ProcessCommand(delay, commandDelay, commands, forceSendKeys); });
            }
        }

        /// <summary>
        /// Fills placeholders in each macro in place, then runs all macros as one terminal script;
        /// it changes the Macro property of the caller's objects. Credential lookups here pass true
        /// to the extractors and use EmbeddedBrowser resolution, and the final ReplaceVariables
        /// flag is always false.
        /// </summary>
        internal static void SendToTerminal(ConnectionEngine engine, Business.TerminalMacro[] terminalMacros, int delay, Business.Connection connection, bool includePassword, IBaseEmbeddedView embeddedView)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            foreach (var terminalMacro in terminalMacros)
            {
                if (terminalMacro.Macro.Contains("$USERNAME$"))
                {
                    string userName = ConnectionManager.ExtractUserName(engine, connection, true);
                    terminalMacro.Macro = terminalMacro.Macro.Replace("$USERNAME$", userName);
                }

                if (terminalMacro.Macro.Contains("$DOMAIN$"))
                {
                    string domain = ConnectionManager.ExtractDomain(engine, connection, true);
                    terminalMacro.Macro = terminalMacro.Macro.Replace("$DOMAIN$", domain);
                }

                if (includePassword && terminalMacro.Macro.Contains("$PASSWORD$"))
                {
                    string password = ConnectionManager.ExtractPassword(engine, connection, CredentialResolveMode.EmbeddedBrowser, false);
                    password = Kernel.ActionService.ResolveSensitiveOrPassword(engine, password);
                    terminalMacro.Macro = terminalMacro.Macro.Replace("$PASSWORD$", password);
                }

                if(terminalMacro.Macro.Contains("$MACRO_PASSWORD$") && connection != null)
                {
                    string password = connection.Events.AfterConnectionTypingMacroPassword;
                    password = Kernel.ActionService.ResolveSensitiveOrPassword(engine, password);
                    terminalMacro.Macro = terminalMacro.Macro.Replace("$MACRO_PASSWORD$", password);
                }

                terminalMacro.Macro = VariableManager.ReplaceVariables(engine, terminalMacro.Macro, connection, VariableManager.VariableContext.Macro, includePassword, false);
            }

            // Macros are passed in their original order after substitution.
            DaldevelTerminalManager.ExecuteTerminalScript(engine, connection, terminalMacros.Select(m => m.Macro).ToArray(), delay);
        }

        /// <summary>
        /// Expects an uppercase exact token; anything else adds nothing. Several tokens share a
        /// code, for example {CTRL} and {LCTRL} both add CONTROL.
        /// </summary>
        private static void AddModifierKeyCode(string modifierKeyString, System.Collections.Generic.List<VirtualKeyCode> modifierKeyCodes)
        {
            switch (modifierKeyString)
            {
                case "{SHIFT}": modifierKeyCodes.Add(VirtualKeyCode.SHIFT); break;
                case "{LSHIFT}": modifierKeyCodes.Add(VirtualKeyCode.SHIFT); break;
                case "{RSHIFT}": modifierKeyCodes.Add(VirtualKeyCode.RSHIFT); break;
                case "{CTRL}": modifierKeyCodes.Add(VirtualKeyCode.CONTROL); break;
                case "{LCTRL}": modifierKeyCodes.Add(VirtualKeyCode.CONTROL); break;
                case "{RCTRL}": modifierKeyCodes.Add(VirtualKeyCode.RCONTROL); break;
                case "{ALT}": modifierKeyCodes.Add(VirtualKeyCode.MENU); break;
                case "{LALT}": modifierKeyCodes.Add(VirtualKeyCode.MENU); break;
                case "{RALT}": modifierKeyCodes.Add(VirtualKeyCode.MENU); break;
                case "{LWIN}": modifierKeyCodes.Add(VirtualKeyCode.LWIN); break;
                case "{RWIN}": modifierKeyCodes.Add(VirtualKeyCode.LWIN); break;
            }
        }

        /// <summary>
        /// Returns true only when the native call reports the process as trusted. An exception from
        /// that call is logged and treated as untrusted, and in that case the user sees a message
        /// whose action opens the Security preferences pane, and false is returned.
        /// </summary>
        private static bool CheckAccessibilityPermissions()
        {
            try
            {
                if (AXIsProcessTrusted())
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                LogManager.LogSilentError(e, true);
            }

            Kernel.UIService.ShowMessageWithAction(
                string.Format(Properties.MsgResources.XWouldLikeToControlThisComputerUsingAccessibilityFeatures, Properties.StaticResources.RDM)
                , string.Format(Properties.MsgResources.GrantAccessToXInSystemPreferencesSecurityAndPrivacyPrivacyAccessibility, Properties.StaticResources.RDM)
                , Properties.UIResources.lblOpenSystemPreferences
                , (sender, args) =>
                  {
                      // Opens the preference pane through the macOS open command.
                      System.Diagnostics.Process.Start("/usr/bin/open",
                                                        "/System/Library/PreferencePanes/Security.prefPane");
                  });

            return false;
        }

        /// <summary>
        /// Plays tokens in order. Checks are substring tests tried top to bottom, so the first
        /// matching branch wins; for example a token containing "{DELAY}" anywhere is treated as a
        /// delay. Any exception stops the remaining tokens and is reported once.
        /// </summary>
        private static void ProcessCommand(int delay, int commandDelay, System.Collections.Generic.IEnumerable<string> commands, bool forceSendKeys)
        {
            try
            {
                foreach (var command in commands)
                {
                    var commandValue = command;

                    // {NULL} tokens are dropped without any wait.
                    if (command.Contains("{NULL}", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    // {DELAY} sleeps for the sequence delay, not the per-command delay.
                    if (command.Contains("{DELAY}", StringComparison.OrdinalIgnoreCase))
                    {
                        System.Threading.Thread.Sleep(delay);
                    }
                    else if (System.Text.RegularExpressions.Regex.IsMatch(command, "{DELAY:\\d+}", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                    {
                        // Extracts the digits between "{DELAY:" and "}"; "{DELAY:500}" sleeps 500
                        // ms. A digit string too large for int fails TryParse and the token is
                        // skipped.
                        string delayStr = System.Text.RegularExpressions.Regex.Match(command, "(?<={DELAY:)(\\d+)(?=})", System.Text.RegularExpressions.RegexOptions.IgnoreCase).Value;
                        if (!int.TryParse(delayStr, out int delayParse))
                        {
                            continue;
                        }

                        System.Threading.Thread.Sleep(delayParse);
                    }
                    else if (command.Contains("{PREV-WINDOW}", StringComparison.OrdinalIgnoreCase) || command.Contains("{PRE-WINDOW}", StringComparison.OrdinalIgnoreCase))
                    {
                        // After each focus, window or Ctrl-Alt-Del action the thread waits
                        // commandDelay before the next token.
                        ThreadManager.Invoke(() => { SendFocusPreviousWindows(); });
                        System.Threading.Thread.Sleep(commandDelay);
                    }
                    else if (command.Contains("{CTRL-ALT-DEL}", StringComparison.OrdinalIgnoreCase) ||
                                command.Contains("{CTRL-ALT-DELETE}", StringComparison.OrdinalIgnoreCase))
                    {
                        ThreadManager.Invoke(SendCtrlAltDelete);
                        System.Threading.Thread.Sleep(commandDelay);
                    }
                    else if (command.Contains("{WINDOW:", StringComparison.OrdinalIgnoreCase) && command.Contains('}', StringComparison.OrdinalIgnoreCase))
                    {
                        ThreadManager.Invoke(() =>
                        {
                            SendFindWindow(commandValue);
                        });
                        System.Threading.Thread.Sleep(commandDelay);
                    }
                    else if (command.Contains("{ENTER}", StringComparison.OrdinalIgnoreCase))
                    {
                        // The shared modifier list is passed in and may gain prefix modifiers
                        // inside SendEnter; it is cleared afterwards so the modifiers do not carry
                        // to the next key.
                        ThreadManager.Invoke(() =>
                        {
                            SendEnter(currentModifierKeyCodes, commandValue);
                        });
                        currentModifierKeyCodes.Clear();
                    }
                    else if (command.Contains("{TAB}", StringComparison.OrdinalIgnoreCase))
                    {
                        ThreadManager.Invoke(() =>
                        {
                            SendTab(currentModifierKeyCodes, commandValue);
                        });
                        currentModifierKeyCodes.Clear();
                    }
                    else if(string.Equals(command, "{CLIPBOARD}", StringComparison.OrdinalIgnoreCase))
                    {
                        ThreadManager.Invoke(SendClipboard);
                        System.Threading.Thread.Sleep(commandDelay);
                    }
                    else if (ModifierKeyStrings.Any(mod => string.Equals(command, mod, StringComparison.OrdinalIgnoreCase)))
                    {
                        AddModifierKeyCode(command.ToUpperInvariant(),
                                            currentModifierKeyCodes);
                    }
                    else if (ModifierKeyStrings.Any(command.ToUpperInvariant().Contains) || currentModifierKeyCodes.Count > 0)
                    {
                        foreach (var modifierKeyString in ModifierKeyStrings)
                        {
                            if (commandValue.Contains(modifierKeyString, StringComparison.OrdinalIgnoreCase))
                            {
                                AddModifierKeyCode(modifierKeyString, currentModifierKeyCodes);
                                commandValue = System.Text.RegularExpressions.Regex.Replace(commandValue, modifierKeyString, string.Empty, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                            }
                        }

                        if (!string.IsNullOrEmpty(commandValue))
                        {
                            SendModifiedKeyStroke(commandValue, commandDelay);
                        }
                    }
                    else if (currentModifierKeyCodes.Count > 0)
                    {
                        SendModifiedKeyStroke(commandValue, commandDelay);
                    }
                    else if (command == "{")
                    {
                        ThreadManager.Invoke(() => { System.Windows.Forms.SendKeys.Send("{{}"); });
                    }
                    else if (command.StartsWith('{') && command.EndsWith('}') && command.Length > 2)
                    {
                        ThreadManager.Invoke(() =>
                        {
                            try
                            {
                                System.Windows.Forms.SendKeys.Send(commandValue);
                            }
                            catch (Exception) //Didn't manage to catch specific mac exception, something something TargetInvocationException
                            {
                                SimulateTextEntry(commandValue); //Revert to letter by letter if we can't send it

                                if (!string.IsNullOrEmpty(commandValue.Trim()))
                                {
                                    System.Threading.Thread.Sleep(commandDelay);
                                }
                            }
                        });
                    }
                    else
                    {
                        // With forceSendKeys, SendKeys special characters are wrapped in braces so
                        // they are typed literally; for example "a+b" becomes "a{+}b". Without it
                        // the text is typed character by character through the simulator.
                        if (forceSendKeys)
                        {
                            if (commandValue.Contains('(', StringComparison.Ordinal))
                            {
                                commandValue = commandValue.Replace("(", "{(}");
                            }

                            if (commandValue.Contains(')', StringComparison.Ordinal))
                            {
                                commandValue = commandValue.Replace(")", "{)}");
                            }

                            if (commandValue.Contains('+', StringComparison.Ordinal))
                            {
                                commandValue = commandValue.Replace("+", "{+}");
                            }

                            if (commandValue.Contains('^', StringComparison.Ordinal))
                            {
                                commandValue = commandValue.Replace("^", "{^}");
                            }

                            if (commandValue.Contains('%', StringComparison.Ordinal))
                            {
                                commandValue = commandValue.Replace("%", "{%}");
                            }

                            if (commandValue.Contains('~', StringComparison.Ordinal))
                            {
                                commandValue = commandValue.Replace("~", "{~}");
                            }

                            ThreadManager.Invoke(() => { System.Windows.Forms.SendKeys.Send(commandValue); });
                        }
                        else
                        {
                            ThreadManager.Invoke(() => { SimulateTextEntry(commandValue); });
                        }

                        // Whitespace-only text does not wait commandDelay.
                        if (!string.IsNullOrEmpty(commandValue.Trim()))
                        {
                            System.Threading.Thread.Sleep(commandDelay);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // At Normal debug level the full exception is shown; otherwise only its message.
                ThreadManager.Invoke(() =>
                {
                    LogManager.LogDebug(ex);
                    if (OptionManager.Options.IsDebugLevel(DebugLevel.Normal))
                    {
                        Kernel.UIService.ShowErrorMessage(Properties.MsgResources.UnableToExecuteTheMacroCrLfCrLf + ex, false, false);
                    }
                    else
                    {
                        Kernel.UIService.ShowErrorMessage(Properties.MsgResources.UnableToExecuteTheMacroCrLfCrLf + ex.Message, false, false);
                    }
                });
            }
        }

        /// <summary>
        /// Only letters A to Z map through macVKCodes; every other character is dropped, so a token
        /// with no letters presses nothing. Modifiers go down in recorded order, keys are pressed,
        /// then modifiers are released in reverse. Example: {CTRL}{SHIFT} then "t" gives CONTROL
        /// down, SHIFT down, T, SHIFT up, CONTROL up.
        /// </summary>
        private static void SendModifiedKeyStroke(string commandValue, int commandDelay)
        {
            var keyCodes = new System.Collections.Generic.List<VirtualKeyCode>();
            foreach (char character in commandValue)
            {
                if (macVKCodes.TryGetValue(char.ToUpper(character), out int key))
                {
                    keyCodes.Add((VirtualKeyCode)key);
                }
            }

            if (keyCodes.Count > 0)
            {
                foreach (VirtualKeyCode modifierKey in currentModifierKeyCodes)
                {
                    ThreadManager.Invoke(() => { keyboardSimulator.KeyDown(modifierKey); });
                }

                System.Threading.Thread.Sleep(commandDelay);

                foreach (VirtualKeyCode keyCode in keyCodes)
                {
                    ThreadManager.Invoke(() => { keyboardSimulator.KeyPress(keyCode); });
                }

                var reverseModifier = currentModifierKeyCodes.ToArray();
                Array.Reverse(reverseModifier);
                foreach (VirtualKeyCode modifierKey in reverseModifier)
                {
                    ThreadManager.Invoke(() => { keyboardSimulator.KeyUp(modifierKey); });
                }

                System.Threading.Thread.Sleep(commandDelay);
            }

            // The modifier list is cleared even when no key was pressed, so pending modifiers
            // never outlive one key token.
            currentModifierKeyCodes.Clear();
        }

        /// <summary>
        /// The regex's capturing group keeps the tags in the split result, and the lazy match ends
        /// each tag at its first '}'. Example: "a{WINDOW:Notes}b" gives "a", "{WINDOW:Notes}", "b";
        /// empty pieces between adjacent tags are removed.
        /// </summary>
        private static string[] SplitCommandsByWindowTag(string command)
        {
            if (!command.Contains("{WINDOW:", StringComparison.OrdinalIgnoreCase))
            {
                return [command];
            }

            var results = System.Text.RegularExpressions.Regex.Split(command, "({WINDOW:.*?})", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            return [.. results.Where(str => !string.IsNullOrEmpty(str))];
        }

        /// <summary>
        /// Types the clipboard text; empty text sends nothing, and text over 200 characters is
        /// typed only after the user answers Yes to a warning.
        /// </summary>
        public static void SendClipboard()
        {
            string text = ClipboardManager.GetText();
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            if (text.Length > 200 && Kernel.UIService.ShowYesNoWarningMessage(Properties.MsgResources.TheLengthOfTheTextYoureAboutToTypeMightCausePerformanceIssuesDoYouWantToContinue) !=
                System.Windows.Forms.DialogResult.Yes)
            {
                return;
            }

            KeyboardSimulator.SimulateTextEntry(text);
        }

        /// <summary>
        /// Presses a fixed key code while holding Control and Menu.
        /// </summary>
        public static void SendCtrlAltDelete()
        {
            KeyboardSimulator.ModifiedKeyStroke([VirtualKeyCode.CONTROL, VirtualKeyCode.MENU], (VirtualKeyCode)0x75);
        }

        /// <summary>
        /// An empty command string adds no prefix modifiers, so this always presses plain RETURN.
        /// </summary>
        public static void SendEnter()
        {
            SendEnter([], string.Empty);
        }

        public static void SimulateTextEntry(string text)
        {
            keyboardSimulator.SimulateTextEntry(text);
        }

        /// <summary>
        /// Logs any exception from the window manager and reports false.
        /// </summary>
        public static bool SendFocusPreviousWindows()
        {
            try
            {
                return WindowManager.SendFocusPreviousWindow();
            }
            catch (Exception e)
            {
                LogManager.LogDebug(e);
            }

            return false;
        }

        /// <summary>
        /// Adds modifiers for SendKeys-style prefix characters found anywhere in the token: '+'
        /// SHIFT, '%' MENU, '^' CONTROL and '|' LWIN. It does not check for codes already in the
        /// list.
        /// </summary>
        private static void FillModifier(string command, System.Collections.Generic.List<VirtualKeyCode> modifier)
        {
            if (command.Contains('+', StringComparison.Ordinal))
            {
                modifier.Add(VirtualKeyCode.SHIFT);
            }

            if (command.Contains('%', StringComparison.Ordinal))
            {
                modifier.Add(VirtualKeyCode.MENU);
            }

            if (command.Contains('^', StringComparison.Ordinal))
            {
                modifier.Add(VirtualKeyCode.CONTROL);
            }

            if (command.Contains('|', StringComparison.Ordinal))
            {
                modifier.Add(VirtualKeyCode.LWIN);
            }
        }

        /// <summary>
        /// Called after SplitCommands or another reader has consumed a '{'; builds one braced token
        /// up to its closing '}' or ')'. The character right after '{' is always taken as part of
        /// the token unless it is another '{', so "{}}" stays "{}}" and "{+}" stays "{+}". Longer
        /// names such as "{ENTER}" are read in the loop below.
        /// </summary>
        private static void ReadBrace(CharReader charReader, System.Text.StringBuilder stringBuilder, System.Collections.Generic.List<string> result)
        {
            stringBuilder.Append('{');
            {
                //Brace
                char c = charReader.ReadChar();
                switch (c)
                {
                    // End of input returns with the partial token still in the builder; the caller
                    // flushes it.
                    case '\0':
                        return;
                    // A second opening brace ends the current text as its own token and starts a
                    // new braced token.
                    case '{':
                        result.Add(stringBuilder.ToString());
                        stringBuilder.Clear();
                        ReadBrace(charReader, stringBuilder, result);
                        return;
                    default:
                        {
                            // Two-character lookahead: a closing brace here completes a
                            // one-character key such as "{a}".
                            char c2 = charReader.ReadChar();
                            if (c2 == 0)
                            {
                                return;
                            }

                            switch (c2)
                            {
                                case '{':
                                    stringBuilder.Append(c);
                                    result.Add(stringBuilder.ToString());
                                    stringBuilder.Clear();
                                    ReadBrace(charReader, stringBuilder, result);
                                    return;
                                case '}':
                                {
                                    stringBuilder.Append(c);
                                    stringBuilder.Append(c2);
                                    return;
                                }
                            }

                            stringBuilder.Append(c);
                            stringBuilder.Append(c2);

                            while (true)
                            {
                                char c3 = charReader.ReadChar();
                                switch (c3)
                                {
                                    case '\0':
                                        return;
                                    // An opening parenthesis inside a braced name ends that token
                                    // and starts a parenthesized group.
                                    case '(':
                                        result.Add(stringBuilder.ToString());
                                        stringBuilder.Clear();
                                        ReadParenthese(charReader, stringBuilder, result);
                                        return;
                                    case ')':
                                        stringBuilder.Append(c3);
                                        return;
                                    case '{':
                                        result.Add(stringBuilder.ToString());
                                        stringBuilder.Clear();
                                        ReadBrace(charReader, stringBuilder, result);
                                        return;
                                    case '}':
                                        stringBuilder.Append(c3);
                                        return;
                                    default:
                                        stringBuilder.Append(c3);
                                        break;
                                }
                            }
                        }
                }
            }
        }

        /// <summary>
        /// Called after '(' is consumed; collects a group up to ')' or '}'. A nested '(' or '{'
        /// flushes the text so far as its own token and hands off to the matching reader. Example:
        /// "+(ab)" is split by SplitCommands into "+" and "(ab)".
        /// </summary>
        private static void ReadParenthese(CharReader charReader, System.Text.StringBuilder stringBuilder, System.Collections.Generic.List<string> result)
        {
            stringBuilder.Append('(');
            while (true)
            {
                char c = charReader.ReadChar();
                switch (c)
                {
                    case '\0':
                        return;
                    case '(':
                        result.Add(stringBuilder.ToString());
                        stringBuilder.Clear();
                        ReadParenthese(charReader, stringBuilder, result);
                        return;
                    case ')':
                        stringBuilder.Append(c);
                        return;
                    case '{':
                        result.Add(stringBuilder.ToString());
                        stringBuilder.Clear();
                        ReadBrace(charReader, stringBuilder, result);
                        return;
                    case '}':
                        stringBuilder.Append(c);
                        return;
                    default:
                        stringBuilder.Append(c);
                        break;
                }
            }
        }

        /// <summary>
        /// Combines the pending modifiers with any prefix characters in the token; with none it
        /// presses RETURN, otherwise it sends a fixed key code with those modifiers.
        /// </summary>
        private static void SendEnter(System.Collections.Generic.List<VirtualKeyCode> modifier, string commandValue)
        {
            FillModifier(commandValue, modifier);
            if (modifier.Count == 0)
            {
                keyboardSimulator.KeyPress(VirtualKeyCode.RETURN);
            }
            else
            {
                keyboardSimulator.ModifiedKeyStroke(modifier.ToArray(), (VirtualKeyCode)0x24);
            }
        }

        /// <summary>
        /// Strips the 8-character "{WINDOW:" prefix and the final '}' and trims the rest; "{WINDOW:
        /// Notes }" searches for "Notes". The window list is refreshed on each attempt, and the
        /// first visible window whose title contains the name (case-sensitive) is brought forward.
        /// When none matches, the retry prompt repeats the search until a match is found or the
        /// user declines.
        /// </summary>
        private static void SendFindWindow(string commandValue)
        {
            bool found = false;
            while (!found)
            {
                var windowName = commandValue.Trim().Substring(8, commandValue.Length - 9).Trim();
                WindowManager.Refresh();

                foreach (var window in WindowManager.List)
                {
                    if (window.Title.Contains(windowName) && window.IsVisible)
                    {
                        WindowManager.ForceForegroundWindow(window);
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    if (!Kernel.UIService.ShowRetryMessage(string.Format(Properties.MsgResources.UnableToFindAWindowContainingTheTitleX, windowName)))
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same as SendEnter but with TAB, using a different fixed key code when modifiers are
        /// present.
        /// </summary>
        private static void SendTab(System.Collections.Generic.List<VirtualKeyCode> modifier, string commandValue)
        {
            FillModifier(commandValue, modifier);
            if (modifier.Count == 0)
            {
                keyboardSimulator.KeyPress(VirtualKeyCode.TAB);
            }
            else
            {
                keyboardSimulator.ModifiedKeyStroke(modifier.ToArray(), (VirtualKeyCode)0x30);
            }
        }

        /// <summary>
        /// Separators that SplitCommands always emits as one-character tokens of their own.
        /// </summary>
        private static readonly char[] commandChars = { '+', '^', '%', ' ', '\t' };

        /// <summary>
        /// Sequential reader over the input; returns '\0' once past the end, and every parser here
        /// treats '\0' as end of input, so a literal NUL character also stops parsing.
        /// </summary>
        private sealed class CharReader
        {
            private int position;
            private readonly string text = string.Empty;

            public CharReader(string text)
            {
                this.text = text;
            }

            public char ReadChar()
            {
                if (position < 0)
                {
                    return '\0';
                }

                if (position >= text.Length)
                {
                    return '\0';
                }

                var c = text[position];
                position++;
                return c;
            }
        }

        /// <summary>
        /// Tokenizer for plain segments. Text runs collect in the builder; separators, braced
        /// groups and parenthesized groups become their own tokens. Example: "ab+c{ENTER}" gives
        /// "ab", "+", "c", "{ENTER}", and "a b" gives "a", " ", "b".
        /// </summary>
        private static string[] SplitCommands(string commands)
        {
            if (string.IsNullOrEmpty(commands))
            {
                return Daldevel.Utils.ArrayUtils.Empty;
            }

            var result = new System.Collections.Generic.List<string>();

            var charReader = new CharReader(commands);

            var stringBuilder = new System.Text.StringBuilder();
            while (true)
            {
                char c = charReader.ReadChar();
                switch (c)
                {
                    // End of input: any pending text becomes the last token.
                    case '\0':
                        if (stringBuilder.Length > 0)
                        {
                            result.Add(stringBuilder.ToString());
                        }

                        return result.ToArray();

                    // Pending text is flushed before the group is read, so "x(y)" yields "x" and
                    // "(y)".
                    case '(':
                    {
                        string command = stringBuilder.ToString();
                        if (command.IndexOfAny(commandChars) < 0)
                        {
                            if (command.Length > 0)
                            {
                                result.Add(command);
                            }

                            stringBuilder.Remove(0, stringBuilder.Length);
                        }

                        // Whatever the group reader left in the builder is flushed, then the
                        // builder is reset for the next run.
                        ReadParenthese(charReader, stringBuilder, result);
                        if (stringBuilder.Length > 0)
                        {
                            result.Add(stringBuilder.ToString());
                        }

                        stringBuilder.Remove(0, stringBuilder.Length);
                        break;
                    }
                    case '{':
                    {
                        string command = stringBuilder.ToString();
                        if (command.IndexOfAny(commandChars) < 0)
                        {
                            if (command.Length > 0)
                            {
                                result.Add(command);
                            }

                            stringBuilder.Remove(0, stringBuilder.Length);
                        }

                        ReadBrace(charReader, stringBuilder, result);
                        if (stringBuilder.Length > 0)
                        {
                            result.Add(stringBuilder.ToString());
                        }

                        stringBuilder.Remove(0, stringBuilder.Length);
                        break;
                    }
                    // The separator becomes a single-character token after any pending text is
                    // flushed.
                    case '\t':
                    case ' ':
                    case '%':
                    case '+':
                    case '^':
                    {
                        string command = stringBuilder.ToString();
                        if (command.IndexOfAny(commandChars) < 0)
                        {
                            if (command.Length > 0)
                            {
                                result.Add(command);
                            }

                            stringBuilder.Remove(0, stringBuilder.Length);
                        }

                        result.Add(c.ToString());
                        stringBuilder.Remove(0, stringBuilder.Length);
                        break;
                    }
                    // Closing characters outside a group are kept as ordinary text in the current
                    // run.
                    case ')':
                    case '}':
                        stringBuilder.Append(c);
                        break;
                    default:
                        stringBuilder.Append(c);
                        break;
                }
            }
        }

    }
}
