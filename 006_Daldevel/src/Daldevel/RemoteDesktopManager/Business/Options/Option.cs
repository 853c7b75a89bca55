/*
 * Holds the application's persisted settings as one XML-serializable object. The [DefaultValue]
 * attributes only tell XmlSerializer which values to leave out of the file, so the constructor,
 * its Initialize helper and the property initializers assign matching values to make the in-memory
 * defaults and the omitted values agree. The ShouldSerialize methods drop empty collections and
 * default-shaped values from the XML as well. Collections live in private readonly lists and reach
 * the XML through array properties whose getters copy and whose setters clear and refill; some
 * also have XmlIgnore properties that return the live list for in-place edits. A few properties
 * transform secrets on every get and set (Token, TeamViewerManagerDatabaseInfo, the Encrypted
 * two-factor values), so their results depend on RegistrationManager,
 * UnsafeAdvancedEncryptionManager and the application-password state at the moment of the call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using AppKit;
using Daldevel.Cryptography;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Business.Options;
using Daldevel.RemoteDesktopManager.Business.Terminals;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Managers.Migrate;
using Daldevel.RemoteDesktopManager.Services;
using Daldevel.RemoteDesktopManager.Utils;
using Daldevel.Utils;

namespace Daldevel.RemoteDesktopManager.Business.Options
{
    [Serializable]
    [XmlSerializerAssembly("Services.XmlSerializers")]
    public partial class Option : BaseOption
    {
        /// <summary>
        /// Raw backing value for AutoLockTimeOut. The setter stores any integer here unchanged,
        /// including zero or negative numbers read from XML; only the property getter turns values
        /// below 1 into 5, so the field itself is never clamped.
        /// </summary>
        private int autoLockTimeOut;
        /// <summary>
        /// Backing list for ApplicationShortcuts. It is readonly, so this one instance lives as
        /// long as the object, and the array setter replaces its contents instead of swapping the
        /// reference.
        /// </summary>
        private readonly List<ApplicationShortcut> applicationShortcuts = new List<ApplicationShortcut>();
        /// <summary>
        /// Backing list for ConnectionSettingsCategories. It holds what was loaded from XML plus
        /// any default categories that the property getter merges in, so it can grow on a read, not
        /// only on a write.
        /// </summary>
        private readonly List<ConnectionSettingsCategoryEntity> connectionSettingsCategories =
            new List<ConnectionSettingsCategoryEntity>();
        /// <summary>
        /// Custom ignored key combinations. ResolvedIgnoredKeyCombinations reads them only when
        /// UseDefaultIgnoredKeyCombinations is false, and ShouldSerializeIgnoredKeyCombinations
        /// writes them to XML only under that same condition.
        /// </summary>
        private readonly List<IgnoredKeyCombination> ignoredKeyCombinations = new List<IgnoredKeyCombination>();
        /// <summary>
        /// Backing list for RDPMappedShortcutsArray; the array property is the only way in or out
        /// shown here.
        /// </summary>
        private readonly List<MappedShortcut> rdpMappedShortcuts = new List<MappedShortcut>();
        /// <summary>
        /// Backing list for remembered gateway logon messages. AddRememberedGatewayLogonMessage
        /// keeps at most one entry per EntryID, but the array setter stores whatever array it
        /// receives, duplicates included.
        /// </summary>
        private readonly List<GatewayLogonMessage> rememberedGatewayLogonMessages = new List<GatewayLogonMessage>();

        /// <summary>
        /// [DefaultValue(true)] does not make this start true. A new instance begins at false until
        /// Initialize assigns true, and from then on the value XmlSerializer omits and the value a
        /// fresh object holds are the same.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowSpotlightIndexing { get; set; }

        /// <summary>
        /// No [DefaultValue] here, so XmlSerializer writes this element on every save even though
        /// Initialize sets it to true.
        /// </summary>
        public bool AllowTabArrangement { get; set; }

        /// <summary>
        /// Like AllowTabArrangement, this has no [DefaultValue], so it is always written;
        /// Initialize starts it at true.
        /// </summary>
        public bool AllowTabUndocking { get; set; }

        /// <summary>
        /// XML-facing view of the shortcut list. Reads hand out a copy and writes replace the whole
        /// list, so the array form is the only way to change shortcuts shown in this class.
        /// </summary>
        public ApplicationShortcut[] ApplicationShortcuts
        {
            get
            {
                // ToArray creates a new array on each read, so editing the returned array leaves
                // the stored list as it was; to change the list, assign a new array back.
                return this.applicationShortcuts.ToArray();
            }

            set
            {
                // The list is cleared before the null/empty test, so assigning null or an empty
                // array leaves no shortcuts rather than keeping the old ones. For example, setting
                // [a, b] and then null leaves the list empty.
                this.applicationShortcuts.Clear();
                if (!value.IsNullOrEmpty<ApplicationShortcut>())
                {
                    this.applicationShortcuts.AddRange(value);
                }
            }
        }

        /// <summary>
        /// Read returns the stored categories merged with the ones ConnectionSettingsSectionManager
        /// reports. Write replaces them outright, and the merge happens again on the next read.
        /// </summary>
        public ConnectionSettingsCategoryEntity[] ConnectionSettingsCategories
        {
            get
            {
                // The merge runs on every get, including the one
                // ShouldSerializeConnectionSettingsCategories makes, so saving also adds any
                // categories that are missing.
                var defaultCategories = ConnectionSettingsSectionManager.ConnectionSettingsCategories;
                foreach (var defaultCategory in defaultCategories)
                {
                    // Categories are matched by Section alone, and FirstOrDefault takes the first
                    // stored entry with that section if more than one exists.
                    var existingCategory = this.connectionSettingsCategories.FirstOrDefault(c => c.Section == defaultCategory.Section);
                    if (existingCategory != null)
                    {
                        // Only IsCustomizable is taken from the default; every other field of a
                        // loaded category is kept as it came from XML. Example: stored {SectionA,
                        // IsCustomizable=true} with default {SectionA, IsCustomizable=false} ends
                        // as {SectionA, IsCustomizable=false}.
                        existingCategory.IsCustomizable = defaultCategory.IsCustomizable;
                    }
                    else
                    {
                        // A section with no stored entry gets the default object itself added,
                        // with no copy made here. Continuing the example, a default SectionB that
                        // was not stored is appended, and the get returns two categories.
                        this.connectionSettingsCategories.Add(defaultCategory);
                    }
                }
                // The result is a copy of the merged list. Later reads find every default section
                // already present, so they only refresh IsCustomizable and add nothing.
                return this.connectionSettingsCategories.ToArray();
            }

            set
            {
                // Clearing first means a null value leaves the list empty; the defaults come back
                // on the next get, not here.
                this.connectionSettingsCategories.Clear();
                if (value == null)
                {
                    return;
                }

                this.connectionSettingsCategories.AddRange(value);
            }
        }

        /// <summary>
        /// Initialize assigns true so a fresh object matches this default and the value is not
        /// written to XML.
        /// </summary>
        [DefaultValue(true)]
        public bool ARDEnableProcessorSpecificOptimizations { get; set; }

        /// <summary>
        /// Initialize assigns NativeViews to this and to the RDP and VNC rendering engines,
        /// matching each one's [DefaultValue].
        /// </summary>
        [DefaultValue(RenderingEngine.NativeViews)]
        public RenderingEngine ARDRenderingEngine { get; set; }

        [DefaultValue(true)]
        public bool AutoFocusTabContentOnSelect { get; set; }

        [DefaultValue(false)]
        public bool AutoGoOfflineOnNetworkChange { get; set; }

        [DefaultValue(true)]
        public bool AvoidCroppingTabsTitle { get; set; }

        [DefaultValue(false)]
        public bool BoldSelectedTab { get; set; }

        /// <summary>
        /// Initialize sets 320, so the width is written only after it changes.
        /// </summary>
        [DefaultValue(320)]
        public int DashboardOverviewSecureNoteWidth { get; set; }

        /// <summary>
        /// Neither the constructor nor Initialize assigns this, so it starts at the enum's zero
        /// value; XmlSerializer omits it only while it equals QuickFindAction.None.
        /// </summary>
        [DefaultValue(QuickFindAction.None)]
        public QuickFindAction DefaultQuickFindAction { get; set; }

        [DefaultValue(false)]
        public bool DisableAppleScript { get; set; }

        [DefaultValue(false)]
        public bool DisableFooterMac { get; set; }

        [DefaultValue(false)]
        public bool DisableRibbonMac { get; set; }

        [DefaultValue(false)]
        public bool EditionMigrationDisabled { get; set; }

        [DefaultValue(false)]
        public bool EnableSessionLogging { get; set; }

        [DefaultValue(false)]
        public bool EnableShowAllWindowsHotkey { get; set; }

        [DefaultValue(false)]
        public bool EnableShowQuickFindWindowsHotkey { get; set; }

        /// <summary>
        /// Initialize assigns false explicitly, which is also the CLR default, so the value is not
        /// written unless turned on.
        /// </summary>
        [DefaultValue(false)]
        public bool EnableSystemShortcutsMonitoring { get; set; }

        [DefaultValue(false)]
        public bool FavorLowPowerGPU { get; set; }

        [DefaultValue(false)]
        public bool GetFileIconsFromTheirApparentType { get; set; }

        [DefaultValue(false)]
        public bool HideApplicationOnCopy { get; set; }

        /// <summary>
        /// Custom ignored key combinations as stored. The getter returns them whatever
        /// UseDefaultIgnoredKeyCombinations says; ResolvedIgnoredKeyCombinations gives the set that
        /// applies.
        /// </summary>
        public IgnoredKeyCombination[] IgnoredKeyCombinations
        {
            get
            {
                // Hands back a copy, like the other array properties.
                return this.ignoredKeyCombinations.ToArray();
            }

            set
            {
                // Clear-then-fill means a null or empty array wipes the custom list.
                this.ignoredKeyCombinations.Clear();
                if (!value.IsNullOrEmpty<IgnoredKeyCombination>())
                {
                    this.ignoredKeyCombinations.AddRange(value);
                }
            }
        }

        /// <summary>
        /// Initialize sets BuiltIn to match this default.
        /// </summary>
        [DefaultValue(KeyboardType.BuiltIn)]
        public KeyboardType KeyboardType { get; set; }

        /// <summary>
        /// Has no [DefaultValue]; whether it is written is decided by
        /// ShouldSerializeLocalTerminalEnv, and Initialize gives it a two-entry array that the
        /// method treats as the default.
        /// </summary>
        public EnvironmentVariable[] LocalTerminalEnv { get; set; }

        /// <summary>
        /// Initialize assigns exactly this string, so the shell command is written only when
        /// changed.
        /// </summary>
        [DefaultValue("/bin/zsh -i")]
        public string LocalTerminalShell { get; set; }

        [DefaultValue(MainWindowCloseButtonBehavior.Quit)]
        public MainWindowCloseButtonBehavior MainWindowCloseButtonBehavior { get; set; }

        [DefaultValue(DataSourceLocation.Display)]
        public DataSourceLocation NavigationTabLocation { get; set; }

        [DefaultValue(NavigationToggleLocation.Session)]
        public NavigationToggleLocation NavigationToggleLocation { get; set; }

        [DefaultValue(false)]
        public bool OpenUndockedSessionsInLastCreatedUndockedWindow { get; set; }

        [DefaultValue(false)]
        public bool PreResolveHostname { get; set; }

        /// <summary>
        /// Nothing in the constructor assigns this, so it starts as null rather than the "" named
        /// by [DefaultValue].
        /// </summary>
        [DefaultValue("")]
        public string RDPApplicationPathOverride { get; set; }

        [DefaultValue(false)]
        public bool RDPDisableExternalSessionPasswordAutoFill { get; set; }

        [DefaultValue(false)]
        public bool RDPEnableExternalSessionCertificateValidation { get; set; }

        [DefaultValue(false)]
        public bool RDPLimitMouseEventPollingRate { get; set; }

        [DefaultValue(false)]
        public bool DisableWindowsStartMenuOnCommandKey { get; set; }

        /// <summary>
        /// XML form of the RDP mapped shortcuts; the getter copies the list and the setter replaces
        /// it.
        /// </summary>
        public MappedShortcut[] RDPMappedShortcutsArray
        {
            get
            {
                return this.rdpMappedShortcuts.ToArray();
            }

            set
            {
                // Null and an empty array both leave an empty list; the null test returns before
                // AddRange, so AddRange never gets null.
                this.rdpMappedShortcuts.Clear();
                if (value == null)
                {
                    return;
                }

                this.rdpMappedShortcuts.AddRange(value);
            }
        }

        /// <summary>
        /// XML form of the remembered gateway logon messages. Unlike
        /// AddRememberedGatewayLogonMessage, this setter does not drop entries that share an
        /// EntryID.
        /// </summary>
        public GatewayLogonMessage[] RememberedGatewayLogonMessages
        {
            get
            {
                return this.rememberedGatewayLogonMessages.ToArray();
            }

            set
            {
                // Cleared before the null check, so loading a file without this element keeps the
                // constructed empty list, while an explicit null also empties it.
                this.rememberedGatewayLogonMessages.Clear();
                if (value == null)
                {
                    return;
                }

                this.rememberedGatewayLogonMessages.AddRange(value);
            }
        }

        [DefaultValue(true)]
        public bool RDPAutoScaleWithScreen { get; set; }

        /// <summary>
        /// Initialize sets 100, the same value as the attribute, so only a changed scaling level is
        /// written.
        /// </summary>
        [DefaultValue(100)]
        public int RDPDesktopScalingLevel { get; set; }

        /// <summary>
        /// DefaultBoolean.Unset is the third state here; Initialize assigns it explicitly.
        /// </summary>
        [DefaultValue(DefaultBoolean.Unset)]
        public DefaultBoolean RDPOptimizeForRetinaDisplays { get; set; }

        [DefaultValue(RenderingEngine.NativeViews)]
        public RenderingEngine RDPRenderingEngine { get; set; }

        [DefaultValue(false)]
        public bool RDPTestReachabilityBeforeConnect { get; set; }

        [DefaultValue(false)]
        public bool RDPUseUnifiedMemory { get; set; }

        /// <summary>
        /// Computed and marked XmlIgnore, so it is never written; it just picks between the
        /// built-in set and the user's set.
        /// </summary>
        [XmlIgnore]
        public IgnoredKeyCombination[] ResolvedIgnoredKeyCombinations
        {
            get
            {
                // Example: with UseDefaultIgnoredKeyCombinations true it returns
                // DefaultIgnoredKeyCombinations (four entries) and ignores anything stored; with
                // false it returns a copy of the custom list, which may be empty.
                return this.UseDefaultIgnoredKeyCombinations ? this.DefaultIgnoredKeyCombinations : this.IgnoredKeyCombinations;
            }
        }

        [DefaultValue(SearchFieldLocation.None)]
        public SearchFieldLocation SearchFieldLocation { get; set; }

        /// <summary>
        /// Initialize assigns 1000 to match; the unit is not stated in this class.
        /// </summary>
        [DefaultValue(1000)]
        public int ServicesSearchTimeout { get; set; }

        /// <summary>
        /// Initialize assigns 2 to match this default.
        /// </summary>
        [DefaultValue(2)]
        public int SessionLoggingSSHVerboseLevel { get; set; }

        /// <summary>
        /// No [DefaultValue]; Initialize sets 42, and the ShouldSerialize method below that checks
        /// this key code skips 42 and negative codes.
        /// </summary>
        public int ShowAllWindowsHotkeyKeyCode { get; set; }

        /// <summary>
        /// Initialize combines AlternateKeyMask and CommandKeyMask for this; the matching
        /// ShouldSerialize method below compares the raw numeric value.
        /// </summary>
        public NSEventModifierMask ShowAllWindowsHotkeyModifiers { get; set; }

        [DefaultValue(false)]
        public bool ShowHeaderTreeView { get; set; }

        /// <summary>
        /// Initialize sets 50 for this key code.
        /// </summary>
        public int ShowQuickFindWindowHotkeyKeyCode { get; set; }

        /// <summary>
        /// Initialize gives this the same Alternate-plus-Command mask as the show-all-windows
        /// hotkey.
        /// </summary>
        public NSEventModifierMask ShowQuickFindWindowHotkeyModifiers { get; set; }

        [DefaultValue(true)]
        public bool ShowTabsOnUndockedWindows { get; set; }

        [DefaultValue(false)]
        public bool SupportsAutomaticGraphicsSwitching { get; set; }

        /// <summary>
        /// Initialize assigns 280 to match.
        /// </summary>
        [DefaultValue(280)]
        public int TabMaxWidth { get; set; }

        /// <summary>
        /// Initialize assigns WindowsTerminal to match this default.
        /// </summary>
        [DefaultValue(TerminalApplication.WindowsTerminal)]
        public TerminalApplication TerminalApplication { get; set; }

        [DefaultValue(false)]
        public bool TerminalAutoCopySelection { get; set; }

        [DefaultValue(TerminalCopyMode.FormattedText)]
        public TerminalCopyMode TerminalCopyMode { get; set; }

        [DefaultValue(false)]
        public bool TerminalPasteOnRightClick { get; set; }

        [DefaultValue(false)]
        public bool TerminalPreserveFormatingOnCopy { get; set; }

        [DefaultValue(TerminalSelectionType.Normal)]
        public TerminalSelectionType TerminalSelectionType { get; set; }

        /// <summary>
        /// Write-only in effect: the theme reaches XML through CommonUITheme, which the setter
        /// updates.
        /// </summary>
        [DefaultValue(MacUITheme.System)]
        public MacUITheme Theme
        {
            get
            {
                // The getter always returns System, which equals the [DefaultValue], so
                // XmlSerializer never writes Theme and never calls its setter on load;
                // CommonUITheme carries the user's choice.
                return MacUITheme.System;
            }

            set
            {
                // Maps the Mac theme onto CommonUITheme. Light and Dark map directly, and any
                // other value, System included, becomes CommonUITheme.System. Example: setting
                // Dark stores CommonUITheme.Dark while Theme still reads back as System.
                switch (value)
                {
                    case MacUITheme.Light:
                        this.CommonUITheme = CommonUITheme.Light;
                        break;
                    case MacUITheme.Dark:
                        this.CommonUITheme = CommonUITheme.Dark;
                        break;
                    default:
                        this.CommonUITheme = CommonUITheme.System;
                        break;
                }
            }
        }

        /// <summary>
        /// Initialize sets true, so a fresh object uses DefaultIgnoredKeyCombinations and does not
        /// write the custom list.
        /// </summary>
        [DefaultValue(true)]
        public bool UseDefaultIgnoredKeyCombinations { get; set; }

        [DefaultValue(false)]
        public bool UseOverlappingNavigation { get; set; }

        /// <summary>
        /// Unset is left distinct from True and False; this property is not assigned in Initialize,
        /// so it starts at the enum's zero value.
        /// </summary>
        [DefaultValue(DefaultBoolean.Unset)]
        public DefaultBoolean UseLegacyRDPEngine { get; set; }

        [DefaultValue(DefaultBoolean.Unset)]
        public DefaultBoolean UseLegacyWebViewEngine { get; set; }

        [DefaultValue(RenderingEngine.NativeViews)]
        public RenderingEngine VNCRenderingEngine { get; set; }

        /// <summary>
        /// Adds a message only when no stored message shares its EntryID.
        /// </summary>
        public void AddRememberedGatewayLogonMessage(GatewayLogonMessage logonMessage)
        {
            // A null message is ignored silently rather than stored.
            if (logonMessage == null)
            {
                return;
            }

            // Lookup is by EntryID only. If a message with that ID is already stored, the new one
            // is discarded rather than replacing it, so updating a message's content requires
            // RemoveRememberedGatewayLogonMessage first. Example: storing EntryID "a" twice keeps
            // the first object.
            GatewayLogonMessage isAlreadyStored = this.rememberedGatewayLogonMessages.FirstOrDefault(message => message.EntryID == logonMessage.EntryID);
            if (isAlreadyStored != null)
            {
                return;
            }

            this.rememberedGatewayLogonMessages.Add(logonMessage);
        }

        public void RemoveRememberedGatewayLogonMessage(string entryID)
        {
            // Passes a predicate on EntryID to the list's Remove extension; an ID with no stored
            // message changes nothing.
            this.rememberedGatewayLogonMessages.Remove(message => message.EntryID == entryID);
        }

        /// <summary>
        /// Restores all 22 SSH terminal colours. Initialize calls it, and it can be called again to
        /// undo user colour changes.
        /// </summary>
        public void SetDefaultSSHTerminalColor()
        {
            // Every value assigned here equals the [DefaultValue] on its property, so after this
            // call none of the 22 colour properties is written to XML.
            this.SSHTerminalColorDefaultBackground = "#000000";
            this.SSHTerminalColorDefaultForeground = "#FFFFFF";
            this.SSHTerminalColorSelectionForeground = "#000000";
            this.SSHTerminalColorSelectionBackground = "#FFFFFF";
            this.SSHTerminalColorCursorBackground = "#FFFFFF";
            this.SSHTerminalColorCursorForeground = "#000000";
            this.SSHTerminalColorNormalBlack = "#000000";
            this.SSHTerminalColorNormalRed = "#FF0000";
            this.SSHTerminalColorNormalGreen = "#00FF00";
            this.SSHTerminalColorNormalYellow = "#ADB006";
            this.SSHTerminalColorNormalBlue = "#2828FF";
            this.SSHTerminalColorNormalMagenta = "#AA00AD";
            this.SSHTerminalColorNormalCyan = "#16AFAD";
            this.SSHTerminalColorNormalWhite = "#ADADAD";
            this.SSHTerminalColorBrightBlack = "#555555";
            this.SSHTerminalColorBrightRed = "#FC3B44";
            this.SSHTerminalColorBrightGreen = "#4DFF44";
            this.SSHTerminalColorBrightYellow = "#FFFFAD";
            this.SSHTerminalColorBrightBlue = "#ADAAFF";
            this.SSHTerminalColorBrightMagenta = "#FC2BFF";
            this.SSHTerminalColorBrightCyan = "#AFFFFF";
            this.SSHTerminalColorBrightWhite = "#FFFFFF";
        }

        /// <summary>
        /// XmlSerializer calls a method named ShouldSerialize plus the property name before writing
        /// that property; returning false omits the element, and on load a missing element leaves
        /// the constructed empty list untouched.
        /// </summary>
        public bool ShouldSerializeApplicationShortcuts()
        {
            // Goes through the property getter, so it builds a throwaway copy just to test
            // emptiness.
            return !this.ApplicationShortcuts.IsNullOrEmpty<ApplicationShortcut>();
        }

        /// <summary>
        /// Calling the getter runs the default-category merge, so this is true whenever
        /// ConnectionSettingsSectionManager supplies any categories, even if none were ever stored.
        /// </summary>
        public bool ShouldSerializeConnectionSettingsCategories()
        {
            return !this.ConnectionSettingsCategories.IsNullOrEmpty<ConnectionSettingsCategoryEntity>();
        }

        /// <summary>
        /// Custom combinations are written only while they are in use. Example:
        /// UseDefaultIgnoredKeyCombinations true means nothing is written even if the custom list
        /// has entries, which are then not saved.
        /// </summary>
        public bool ShouldSerializeIgnoredKeyCombinations()
        {
            return !this.UseDefaultIgnoredKeyCombinations && !this.IgnoredKeyCombinations.IsNullOrEmpty<IgnoredKeyCombination>();
        }

        /// <summary>
        /// Omits the terminal environment only when it still has exactly the shape Initialize gives
        /// it. It reads Length directly, so it relies on LocalTerminalEnv being non-null, as
        /// Initialize leaves it.
        /// </summary>
        public bool ShouldSerializeLocalTerminalEnv()
        {
            // Only a two-entry array can match the default; any other length goes straight to
            // writing.
            if (this.LocalTerminalEnv.Length == 2)
            {
                // Name and value must both match exactly (case-sensitive string equality), and Any
                // makes the order of the two entries irrelevant.
                var hadTERM = this.LocalTerminalEnv.Any(var => var.Name == "TERM" && var.Value == "xterm-256color");
                var hadSHELL = this.LocalTerminalEnv.Any(var => var.Name == "SHELL" && var.Value == "/bin/zsh");

                // Example: [{SHELL,/bin/zsh},{TERM,xterm-256color}] returns false and is not
                // written, while [{TERM,xterm},{SHELL,/bin/zsh}] or a third entry returns true.
                if (hadTERM && hadSHELL)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Empty mapped-shortcut lists are left out of the XML.
        /// </summary>
        public bool ShouldSerializeRDPMappedShortcutsArray()
        {
            return !this.RDPMappedShortcutsArray.IsNullOrEmpty<MappedShortcut>();
        }

        /// <summary>
        /// An empty remembered-message list is left out of the XML.
        /// </summary>
        public bool ShouldSerializeRememberedGatewayLogonMessages()
        {
            return !this.RememberedGatewayLogonMessages.IsNullOrEmpty<GatewayLogonMessage>();
        }

        /// <summary>
        /// Writes the show-all-windows key code only when that hotkey is enabled and the code is
        /// neither negative nor 42. Example: enabled with 50 is written; enabled with 42, or
        /// disabled with any code, is not.
        /// </summary>
        public bool ShouldSerializeShowAllWindowsHotkeyKeyCode()
        {
            return this.EnableShowAllWindowsHotkey && this.ShowAllWindowsHotkeyKeyCode >= 0 && this.ShowAllWindowsHotkeyKeyCode != 42;
        }

        public bool ShouldSerializeQuickFindWindowsHotkeyKeyCode()
        {
            // Uses the same three tests for the quick-find key code: enabled, not negative, and
            // not 42.
            return this.EnableShowQuickFindWindowsHotkey && this.ShowQuickFindWindowHotkeyKeyCode >= 0 && this.ShowQuickFindWindowHotkeyKeyCode != 42;
        }

        public bool ShouldSerializeShowAllWindowsHotkeyKeyModifier()
        {
            // Writes the modifiers only when the hotkey is enabled, at least one modifier bit is
            // set, and the mask does not equal 1572864. The ulong cast makes a zero mask fail the
            // second test.
            return this.EnableShowAllWindowsHotkey && (ulong)this.ShowAllWindowsHotkeyModifiers > 0 && (long)this.ShowAllWindowsHotkeyModifiers != 1572864;
        }

        public bool ShouldSerializeQuickFindWindowHotkeyKeyModifier()
        {
            // Same rule for the quick-find modifiers, with the same 1572864 comparison.
            return this.EnableShowQuickFindWindowsHotkey && (ulong)this.ShowQuickFindWindowHotkeyModifiers > 0 && (long)this.ShowQuickFindWindowHotkeyModifiers != 1572864;
        }

        /// <summary>
        /// Property initializers such as this one run before the constructor body, so the value is
        /// in place before Initialize or any other assignment.
        /// </summary>
        [DefaultValue(DefaultBoolean.Unset)]
        public DefaultBoolean RDPEnableSmartcardLogon { get; set; } = DefaultBoolean.Unset;

        /// <summary>
        /// Built once per instance by the initializer and returned as the same array on every read,
        /// so changing an element of it changes what ResolvedIgnoredKeyCombinations returns later.
        /// XmlIgnore keeps it out of the file. Three entries are given by command name and one by a
        /// numeric key and modifier pair.
        /// </summary>
        [XmlIgnore]
        public IgnoredKeyCombination[] DefaultIgnoredKeyCombinations { get; } = new[]
        {
            new IgnoredKeyCombination("MnuSelectNextTab"),
            new IgnoredKeyCombination("MnuSelectPreviousTab"),
            new IgnoredKeyCombination("MnuTypeClipboard"),
            new IgnoredKeyCombination(50, 1048576)
        };

        /// <summary>
        /// Initialized to string.Empty so it matches [DefaultValue("")] and is not written until
        /// set.
        /// </summary>
        [DefaultValue("")]
        public string RDPPkcs11ModulePath { get; set; } = string.Empty;

        /// <summary>
        /// Starts true through its initializer, matching the attribute.
        /// </summary>
        [DefaultValue(true)]
        public bool TerminalEnableScrollWheelZoom { get; set; } = true;

        /// <summary>
        /// Starts at Yes through its initializer, matching the attribute.
        /// </summary>
        [DefaultValue(VPNReconnectMode.Yes)]
        public VPNReconnectMode VPNReconnectMode { get; set; } = VPNReconnectMode.Yes;

        /// <summary>
        /// Backing stores for collection options declared further down. The SortableBindingList
        /// ones are returned as-is by XmlIgnore properties such as Filters and QuickConnect, so
        /// callers edit them in place, while the matching array properties carry them to and from
        /// XML.
        /// </summary>
        private readonly List<OptionGlobalAddOnSettings> addOnGlobalSettings = new List<OptionGlobalAddOnSettings>();
        private readonly List<CustomInstallationPath> customInstallationPathList = new List<CustomInstallationPath>();
        private readonly List<string> connectionStatusReportSelectedStatusIDs = new List<string>();
        /// <summary>
        /// Returned directly by CustomToolList; this class never replaces the instance.
        /// </summary>
        private readonly SortableBindingList<ApplicationToolCustom> customToolList = new SortableBindingList<ApplicationToolCustom>();
        private readonly List<string> consultedFeedbackIDList = new List<string>();
        private readonly List<string> deleteOnStartUp = new List<string>();
        private readonly List<string> dwlKeys = new List<string>();
        private readonly List<string> excludedTypes = new List<string>();
        private readonly List<CustomInstallationPath> executableOverrideList = new List<CustomInstallationPath>();
        /// <summary>
        /// Live filter list behind Filters. Blank entries can sit here because the FilterArray
        /// setter keeps them; only the FilterArray getter drops them.
        /// </summary>
        private readonly SortableBindingList<string> filters = new SortableBindingList<string>();
        private readonly SortableBindingList<string> logMessageFilters = new SortableBindingList<string>();
        private readonly SortableBindingList<string> logOnCloseCommentsFilters = new SortableBindingList<string>();
        private readonly SortableBindingList<string> logOnOpenCommentsFilters = new SortableBindingList<string>();
        private readonly SortableBindingList<string> quickConnect = new SortableBindingList<string>();
        /// <summary>
        /// Reports list; ShouldSerializeReportsArray checks its Count directly rather than through
        /// a copied array.
        /// </summary>
        private readonly List<OptionReport> reports = new List<OptionReport>();
        /// <summary>
        /// Saved log filters; the SavedLogFilterArray getter skips null entries, but the setter and
        /// SavedLogFilterList can put them here.
        /// </summary>
        private readonly List<LogFilter> savedLogFilterList = new List<LogFilter>();
        private readonly List<SearchItemParameters> savedSearchItemParameters = new List<SearchItemParameters>();
        /// <summary>
        /// Session tool entries, rebuilt by CleanDefaultSessionToolVisibility.
        /// </summary>
        private readonly List<OptionSessionTool> sessionTools = new List<OptionSessionTool>();
        private readonly List<ShortcutDefinition> shortcutDefinitions = new List<ShortcutDefinition>();
        /// <summary>
        /// Templates, refilled by MigrateAndAssignTemplates after migration.
        /// </summary>
        private readonly SortableBindingList<Connection> templates = new SortableBindingList<Connection>();
        private readonly SortableBindingList<UserInfoTemplate> userTemplates = new SortableBindingList<UserInfoTemplate>();
        private readonly List<OptionVariable> variables = new List<OptionVariable>();
        private string customRegex = string.Empty;
        /// <summary>
        /// Starts non-null because ShouldSerializeDuplicateEntryReportConfiguration reads IsEmpty
        /// on it without a null check; the public setter can still replace it with any value.
        /// </summary>
        private DuplicateEntryReportConfiguration duplicateEntryReportConfiguration = new DuplicateEntryReportConfiguration();
        private List<PasswordConfiguration> passwordConfigurationTemplates = new List<PasswordConfiguration>();

        /// <summary>
        /// Password generator settings with a minimum of 1 for each of the nine character
        /// categories listed.
        /// </summary>
        private PasswordConfiguration passwordGenerator = new PasswordConfiguration
        {
            BracketsMin = 1,
            UpperCaseMin = 1,
            LowerCaseMin = 1,
            DigitsMin = 1,
            MinusMin = 1,
            UnderlineMin = 1,
            SpaceMin = 1,
            SpecialCharMin = 1,
            HighAnsiMin = 1
        };
        /// <summary>
        /// Unset is the initial state; the initializer and the attribute agree, so it is not
        /// written until set.
        /// </summary>
        [DefaultValue(DefaultBoolean.Unset)]
        public DefaultBoolean ConnectUsingDashboardOnDoubleClick { get; set; } = DefaultBoolean.Unset;

        [DefaultValue(CyberArkFavoritesMode.Favorites)]
        public CyberArkFavoritesMode CyberArkFavoritesMode { get; set; } =
            CyberArkFavoritesMode.Favorites;

        [DefaultValue(DisconnectAction.AlwaysAsk)]
        public DisconnectAction DefaultPinEmbeddedMode { get; set; } =
            DisconnectAction.AlwaysAsk;

        [DefaultValue(DefaultEntryAction.Ask)]
        public DefaultEntryAction DefaultSynchronizerAction { get; set; } = DefaultEntryAction.Ask;

        [DefaultValue("")]
        public string EdgeSpellCheckLanguageCode { get; set; } = string.Empty;

        [DefaultValue(true)]
        public bool EnableParentUnparentDragAndDrop { get; set; } = true;

        [DefaultValue(DefaultBoolean.False)]
        public DefaultBoolean EnableMouseJiggler { get; set; } = DefaultBoolean.False;

        /// <summary>
        /// The initializer gives 1 to match the attribute; the unit is not stated here.
        /// </summary>
        [DefaultValue(1)]
        public int FrameRate { get; set; } = 1;

        [DefaultValue(true)]
        public bool LastPassForceResetPasswordOnAlwaysAsk { get; set; } = true;

        [DefaultValue(true)]
        public bool SearchEverywhereInAdd { get; set; } = true;

        /// <summary>
        /// "~" is both the initializer and the [DefaultValue], so an unchanged home directory is
        /// not written.
        /// </summary>
        [DefaultValue("~")]
        public string LocalTerminalHomeDirectory { get; set; } = "~";

        [DefaultValue("")]
        public string OpenH264LibraryPath { get; set; } = string.Empty;

        /// <summary>
        /// The initializer gives 1000, matching the attribute; the unit is not stated here.
        /// </summary>
        [DefaultValue(1000)]
        public int TypingDelay { get; set; } = 1000;

        [DefaultValue(DefaultBoolean.False)]
        public DefaultBoolean TerminalCommandPaletteAvailability { get; set; } =
            DefaultBoolean.False;

        [DefaultValue("")]
        public string TreeViewCultureInfo { get; set; } = string.Empty;

        [NoUIOption]
        [DefaultValue(true)]
        public bool EnableNowProtoDvc { get; set; } = true;

        /// <summary>
        /// The initializer and the attribute agree on 64.
        /// </summary>
        [NoUIOption]
        [DefaultValue(64)]
        public int CoalesceRegionUpdatesIntervalMs { get; set; } = 64;

        [DefaultValue(8)]
        public int RDPMaximumMouseEventPollingFrequency { get; set; } = 8;

        /// <summary>
        /// The initializer and the attribute agree on 30000.
        /// </summary>
        [DefaultValue(30000)]
        public int RefreshOpenedConnectionInterval { get; set; } = 30000;

        /// <summary>
        /// Empty by default; the four SSH algorithm strings are written only when non-empty.
        /// </summary>
        [DefaultValue("")]
        public string SshAlgorithmCipherString { get; set; } = string.Empty;

        [DefaultValue("")]
        public string SshAlgorithmHostKeyString { get; set; } = string.Empty;

        [DefaultValue("")]
        public string SshAlgorithmKexString { get; set; } = string.Empty;

        [DefaultValue("")]
        public string SshAlgorithmMacString { get; set; } = string.Empty;

        /// <summary>
        /// Plain two-factor value. ShouldSerializeTwoFactorDuo always returns false, so it reaches
        /// XML only through EncryptedTwoFactorDuo, whose setter fills it on load.
        /// </summary>
        [DefaultValue("")]
        public string TwoFactorDuo { get; set; } = string.Empty;

        [DefaultValue("")]
        public string TwoFactorGoogleAuthenticator { get; set; } = string.Empty;

        [DefaultValue("")]
        public string TwoFactorYubiKey { get; set; } = string.Empty;

        /// <summary>
        /// Initialize the instance of the Option class
        /// </summary>
        public Option()
        {
            // XmlSerializer creates the object through this parameterless constructor before
            // applying the XML, so every option missing from a saved file keeps the value assigned
            // in this body.
            this.ForceRestoreWithDesktopShortcut = true;
            // A new layout object makes ShouldSerializeUILayoutOption depend on IsDefault rather
            // than on a null check.
            this.UILayoutOption = new OptionUILayout();
            this.IncludeDocumentsInFilter = true;
            this.IncludeContactsInFilter = true;
            this.IncludeCredentialsInFilter = true;
            this.IncludeSessionToolsInFilter = true;
            this.IncludeSessionsInFilter = true;
            this.IncludeShortcutsInFilter = true;
            this.IncludeVPNInFilter = true;
            this.IncludeDataEntryInFilter = true;
            this.IncludeSyncInFilter = true;
            this.IncludeExpiredEntryInReport = true;
            this.IncludeExpiredWarrantyInReport = true;
            this.IncludeExpiredSoftwareRenewalInReport = true;
            this.IncludeStatusMessageInReport = true;
            this.IncludeExpiredPassportInReport = true;
            this.IncludeExpiringEntryInReport = true;
            this.IncludeExpiringWarrantyInReport = true;
            this.IncludeExpiringSoftwareRenewalInReport = true;
            this.IncludeExpiringPassportInReport = true;
            // Assigns 3 to match the [DefaultValue(3)] further down.
            this.IsOnlineVPNPacketCount = 3;

            this.AppActivateAutoFocus = true;
            this.AutoFocusDashboard = true;
            this.AutoFocusItemOnTabSelect = true;
            this.ForceFullReconnectWithRDPGateway = true;

            // The clipboard and credential-copy defaults below repeat the attributes on their
            // properties.
            this.ClipboardSecureCopyDelay = 100;
            this.ClipboardCopy = ClipboardCopyMethod.Native;
            this.CredentialCopyOption = CredentialCopyOptionMode.CopyUsernameThenCopyPassword;
            this.DefaultConnectionTabVisibility = DefaultBoolean.False;

            // Date filters start at LastMonth and the text filters at "", matching their
            // attributes, so an untouched log filter writes nothing.
            this.LocalLogDateFilter = DateFilter.LastMonth;
            this.LocalLogDateUsed = true;
            this.LocalLogVersion = string.Empty;
            this.LocalLogMessage = string.Empty;

            this.LogConnectionDateFilter = DateFilter.LastMonth;
            this.LogGlobalDateFilter = DateFilter.LastMonth;

            this.UseDefaultRegistration = true;
            this.ServerRemoteManagementWebBrowserEmbedded = true;
            
            this.CurrentLanguage = "en-US";
            // With ApplicationPassword null and ApplicationPasswordEncrypt false, the Encrypted
            // two-factor getters take the Key()-only path until these change.
            this.ApplicationPassword = null;
            this.ApplicationPasswordEncrypt = false;
            this.EncryptionInfo = string.Empty;
            this.ApplicationLogPath = string.Empty;
            this.AutoUpdateSuffix = string.Empty;
            this.DefaultScreenShotFolder = string.Empty;
            this.DefaultSaveAsDocumentPath = string.Empty;
            this.DownloadRecordingPath = string.Empty;
            this.DefaultImagePath = string.Empty;
            this.DefaultTemplatePath = string.Empty;
            this.LastOpenedPlayList = string.Empty;
            this.RDMOUserName = string.Empty;
            this.SelectedNewEntryItem = string.Empty;
            this.CheckForUpdateVersionToSkip = string.Empty;

            // Assigns 60 to match its attribute.
            this.AutoRefreshStateInterval = 60;
            this.LoadSessionToolInSessions = true;
            this.UseConnectionLoaderManager = true;

            this.ProfilerLevel = 1;
            this.ProfilerShowByThread = true;

            this.TodoFilterOption = new TodoFilterOption();

            this.CheckForUpdateAtStartup = true;

            this.PingConnectionMode = PingConnectionMode.Single;
            this.RDClientAdditionalParameters = string.Empty;
            this.RDClientInstallationPath = string.Empty;
            this.ErrorName = string.Empty;
            this.ErrorCompany = string.Empty;
            this.ErrorEmail = string.Empty;

            this.UseTempFolder = true;

            this.ConfirmExit = true;
            this.ShowSplashscreen = true;
            this.ShowFavoriteInConnectionList = true;
            this.LogConnection = LogConnectionType.FreeRdpUI;
            this.PingTimeout = 100;
            this.PingContinuousWaitTime = 500;
            this.PingConnectionMethod = PingConnectionMethod.ICMP;

            // The port generator range defaults to 1024 through 65535, inclusive as stored;
            // nothing in this class checks that From is not above To.
            this.PortGeneratorBoundaries = true;
            this.PortGeneratorFromValue = 1024;
            this.PortGeneratorToValue = 65535;

            this.ShowSubTemplateInAddEntry = true;
            this.BatchOpenWaitInterval = 1;
            // These caps are stored values only; nothing in this class trims Filters, QuickConnect
            // or the log-filter lists to them.
            this.FilterMaxItem = 10;
            this.MRUMaxItem = 10;
            this.MRUPasswordPatternMaxItem = 10;
            this.QuickConnectMaxItem = 10;
            this.LogMessageFilterMaxItem = 10;
            this.LogOnOpenCommentsFilterMaxItem = 10;
            this.LogOnCloseCommentsFilterMaxItem = 10;
            this.QuickConnectPrefix = string.Empty;
            // Assigns 94 to match its attribute.
            this.ScreenshotJpegQuality = 94;

            // Assigns 10000 to match its attribute.
            this.OpenedConnectionAutoRefreshInterval = 10000;
            this.UpdateRepositoryUri = "https://daldevel.net/products.htm";

            this.DefaultMD5Hash = string.Empty;
            this.EnsureKeePassPresent = true;
            this.KeePassDelay = 60;
            this.KeePassNameFilteringMode = KeePassNameFilteringMode.Contains;
            this.KeePassNameFilteringCaseSensitive = DefaultBoolean.Unset;

            // TriStateBoolean uses TriStateTrue here; the property itself is not declared in this
            // class.
            this.KeePassFileChecking = TriStateBoolean.TriStateTrue;

            this.KeepDaldevelAccountLoggedIn = true;

            this.TreeViewFullRowSelect = true;
            // Assigns 850 to match [DefaultValue(850)].
            this.CommandLineCodePage = 850;

            // Assigns 2000 to match its attribute.
            this.KeepOpenedOnDisconnectPingWait = 2000;

            this.PlayListConfirmationAtStartup = true;

            this.EmbeddedSplitterDistance = 310;
            this.TrayiconIncludeDataSources = true;
            this.TrayiconIncludeVaults = true;
            this.TrayiconIncludeFilter = true;
            this.TrayiconIncludeMaximize = true;
            this.TrayiconIncludeMRU = true;
            this.TrayiconIncludeOpenedSessions = true;
            this.TrayiconIncludePlayList = true;
            this.TrayiconIncludeRestore = true;
            this.TrayiconIncludeSessions = true;
            this.TrayiconIncludeQuickConnect = true;
            this.TrayiconIncludeExternalTools = true;
            this.GrabInput = true;
            this.QuickConnectSorted = true;
            // "RDP" matches the string [DefaultValue] on QuickConnectType.
            this.QuickConnectType = "RDP";
            this.AutoCloseTabOnDisconnect = true;

            this.UseRDPGenericCredential = true;
            this.UseRDPGatewayGenericCredential = true;

            this.ResetNavigationPaneLayout = true;
            this.ResetFilterSettings = true;
            this.ResetQuickAccessToolBarLayout = true;
            this.ResetWindowsLayout = true;
            this.ResetTreeColumns = true;
            this.ResetFormsPlacement = true;

            this.ShowHeaderSectionPane = true;
            this.ShowFooterSectionPane = true;
            this.ShowSessionSectionPane = true;
            this.ShowAIAssistantSectionPane = false;

            this.ShowTabbedSectionPane = true;
            this.ShowTabbedGroupSectionPane = true;
            this.ShowTabbedGroupSectionBar = true;
            this.ShowDashboardSectionPane = true;
            this.ShowTopSectionPane = true;
            this.ShowStatusBar = true;

            this.SearchEverywhereInAdd = true;

            this.FavoriteShowSubConnections = true;

            // Goes through the property setter, so the backing field holds 5.
            this.AutoLockTimeOut = 5;

            this.UseSQLConnection = true;

            this.ShowTabTitleInApplicationBar = true;
            this.ApplicationNameOverride = string.Empty;

            this.EmbeddedDelay = 1200;

            this.UseBoldFontInTreeView = true;
            this.CheckOpenedConnectionOnClose = true;
            this.CheckCheckedOutConnectionOnClose = true;

            // The RDP defaults below repeat the attributes on their properties.
            this.RDPScreenSizingMode = RDPScreenSizingMode.AlwaysOpenOnPrimaryMonitor;
            this.RDPVersion = RDPVersion.Auto;
            this.RDPLogOffMethod = RDPLogOffMethod.LogOff;
            this.RDPKeyboardLayout = string.Empty;
            this.UseSmartReconnectAction = true;
            this.VPNExistingSessionWaitTime = 5;
            this.DetailsRefreshDelay = 300;
            // A fresh proxy settings object is created for each Option.
            this.DefaultProxy = new ProxySettings();
            this.VirtualMachineThumbnailHeight = 240;
            this.VirtualMachineThumbnailWidth = 320;

            this.DefaultMailToSubject = string.Empty;
            this.DefaultMailToBody = string.Empty;
            this.DefaultPlayList = string.Empty;

            this.TaskbarVisibility = UIElementVisibility.Visible;
            this.TrayiconVisibility = UIElementVisibility.Visible;
            // DateTime.Today is evaluated on every construction, so an XML file with no
            // CreationDate element gets the day it was loaded.
            this.CreationDate = DateTime.Today;

            this.MultiOpenConnectionWarning = true;
            this.MultiOpenConnectionWarningCount = 1;

            this.TeamViewerManagerDatabaseInfo = string.Empty;
            this.TeamViewerIsIDAutoFormated = true;

            this.LoadSubConnectionInTreeView = true;

            this.ClearRDPPasswordOnDisconnect = true;

            this.GoogleAuthenticatorAccountNameOverride = string.Empty;
            this.RoboFormDevideId = string.Empty;

            // The AMT-related enum defaults below mirror the attributes on their properties.
            this.AMTKVMDisplayMode = ConnectionDisplayMode.Internal;
            this.AMTKVMVNCType = VNCType.VEVNC;
            this.AMTKVMRedirectionType = IntelAMTKVMRedirectionType.SOL;

            this.DefaultVNCSelectDisplayMode = VNCSelectDisplayMode.AlwaysAsk;
            this.UseDirectXRenderingInVNC = true;

            this.AMTDisplayMode = ConnectionDisplayMode.Internal;
            this.AMTWebSecurityType = IntelAMTWebSecurityType.Web;
            this.AMTWebAuthMethodType = IntelAMTAuthMethodType.DigestAuthentication;

            this.ShareUsageData = true;

            // Assigns USEast1 to match its attribute.
            this.DefaultAWSConsoleRegion = AmazonRegionEndpoint.USEast1;

            this.SynchronizerAutomaticRefreshTimer = 10;
            this.CheckForServerAvailabilityRefreshTimer = 10;
            this.SynchronizerEnableExecution = true;

            // Assigns 19443 to match its attribute.
            this.HttpBrowserLinkerRDMPort = 19443;

            this.WebBrowserExtensionMode = WebBrowserExtensionMode.None;

            this.ConfirmOnDragAndDropMove = true;

            this.WakeOnLanAutoCloseMessageSeconds = 10;
            this.WakeOnLanAutoCloseMessage = true;

            this.PortScanTimeout = 5;

            this.IntelAMTKVMRedirectionType = IntelAMTKVMRedirectionType.SOL;

            this.OpenSessionShortcutSilent = true;

            this.FilterInterval = 300;

            this.ClearClipboardDelay = 10;

            this.NotificationDelay = 7;
            this.NotificationDontShowExpiredAfterCount = 60;

            this.RibbonExpanded = true;

            this.DefaultOpenEmbedded = true;

            this.ShowCredentialInTrayIcon = true;

            // Connection is exactly the value ShouldSerializeSelectedNewEntryNode treats as the
            // default and leaves out.
            this.SelectedNewEntryNode = ItemTypeEnum.Connection;

            this.DefaultDataEntryDisplayMode = ConnectionDisplayMode.External;
            this.DataSourceLocation = DataSourceLocation.Dashboard;
            this.RepositoryLocation = RepositoryLocation.MainWindow;
            // Assigns 20 to match its attribute.
            this.TreeViewItemHeight = 20;
            
            this.UseConnectionColorInTabText = true;

            this.ShowWelcomePage = true;

            this.ShowDataSourceNameInTreeView = true;

            this.LogGlobalDateUsed = true;
            this.LogGlobalGroupName = string.Empty;
            this.LogGlobalMachineName = string.Empty;
            this.LogGlobalMessage = string.Empty;
            this.LogGlobalOnOpenComments = string.Empty;
            this.LogGlobalOnCloseComments = string.Empty;
            this.LogGlobalUserName = string.Empty;

            this.ShowFilterDialogOnDoubleClick = true;
            this.IncludeKeywordInFilter = true;

            this.ClearFilterWhenOpeningPrivateVault = true;
            this.KeepSelectionOnClearFilter = true;

            this.LogMeInProcessTime = 400;

            // Assigns "localhost" to match its attribute.
            this.DefaultCertificateCommonName = "localhost";
            this.DefaultCertificateKeySize = CertificateKeySize.Size4096;

            this.TodoRefreshDelay = 2;

            this.AllowEmptyRDPPassword = true;

            this.DefaultRDPClientSpec = RDPClientSpec.Automatic;
            this.RDPDisplayMode = ConnectionDisplayMode.External;
            this.RDPDisplayMonitor = DisplayMonitor.Primary;
            this.RDPApplicationIntegrationMode = ApplicationIntegrationMode.Master;
            this.RDPLoadAddOnsMode = DefaultBoolean.Unset;
            this.RDPReconnectOnWorkAreaMonitorChange = true;
            this.FreeRDPGatewayTransport = FreeRDPGatewayTransport.Auto;
            this.RDPSendInputAsUnicode = DefaultBoolean.Unset;

            this.AudioQualityMode = RDPAudioQualityMode.Dynamic;

            this.AzureBastionVPNMode = AzureBastionVPNMode.Auto;

            this.NotificationExpiringDays = 30;
            this.NotificationExpiringPassportDays = 30;
            this.NotificationExpiringWarrantyDays = 30;
            this.NotificationExpiringSoftwareRenewalDays = 30;
            this.NotificationTodoDueDays = 7;
            this.EnablePluginsInEmbeddedChrome = true;

            this.GroupDashboardDisplayMode = GroupDashboardDisplayMode.Smooth;
            this.GroupDashboardDisplayMax = 250;

            // The buffer and window sizes below match their attributes: a 4000-row, 192-column
            // buffer and an 84-row, 192-column window.
            this.PowerShellBufferSizeRows = 4000;
            this.PowerShellBufferSizeCols = 192;
            this.PowerShellWindowSizeRows = 84;
            this.PowerShellWindowSizeCols = 192;
            this.PowerShellExecutionMode = PowerShellExecutionMode.Desktop;

            this.TerminalFontSize = 12;

            this.UsePuttyActiveX = true;

            this.AgentConnectionTimeOut = 15;

            // The leading space is part of the suffix, so duplicating an entry appends " - Copy"
            // directly to its name.
            this.DuplicateEntrySuffix = " - Copy";
            this.DuplicateEntrySuffixMethod = DuplicateEntrySuffixMethod.AppendAtEnd;
            this.DuplicateEntryStartAtFormat = " - 000";

            this.NavBarDefaultOpenConnectionMode = OpenConnectionMode.OpenEmbedded;

            this.CapitalizeRibbonTitles = true;

            this.WebBrowserExtensionMode = WebBrowserExtensionMode.None;

            this.RemoteEventLog = RemoteEventLog.ApplicationLog;
            this.RemoteEventType = RemoteEventType.Error;
            this.RemoteEventDateFilter = DateFilter.LastDay;

            this.CheckForUpdateType = AutoUpdateType.Stable;

            // Initialize runs after every assignment above and before the ones below, so if any
            // property were set both here and in Initialize, the later of the two would be kept.
            this.Initialize();

            this.LoginAttemptDateFilter = DateFilter.LastDay;

            // Terminal and Inventory are created after Initialize, which does not touch them.
            this.Terminal = new TerminalOption();
            this.Inventory = new InventoryOption();

            this.VideoRecorderFrameSize = VideoRecorderFrameSize.Auto;
            this.VideoRecorderFrameRate = 5;
            this.VideoRecorderShowCursor = true;
            this.VideoRecorderOpenFileLocation = true;
            this.VideoRecorderSource = VideoRecorderSource.Native;

            this.ContextMenuIncludeFavorite = true;
            this.ContextMenuIncludePlayList = true;
            this.ContextMenuIncludeImportExport = true;
            this.ContextMenuIncludeTreeView = true;
            this.ContextMenuIncludeProperties = true;

            // A new ConnectionCopyParameters starts as the object
            // ShouldSerializeCopyOptionParameters checks with IsEmpty.
            this.CopyOptionParameters = new ConnectionCopyParameters();

            this.PasswordManagerProFilterMode = PasswordManagerProFilterMode.Auto;

            this.LastPassIsDesktopMode = true;

            this.PromptForCredentialsOnEmptyPrivateVaultSearchResult = true;
            this.SearchForSimilarCredentialsOnEmptyPrivateVaultSearchResult = true;

            this.CloseAllConnectionAction = CloseAllConnectionAction.DisconnectAll;

            this.FavoriteListViewShowGroups = true;

            this.ErrorIncludeApplicationLogs = false;
            this.ErrorIncludeDiagnostic = true;

            this.ForceLocalhostWithDynamicPort = DefaultBoolean.Unset;

            this.NewTwoFactorUpgrade = false;
            // The last defaults, including the wait-progress mode, are plain assignments with no
            // dependency on Initialize.
            this.DisableUserGravatar = true;

            this.WaitProgressMode = WaitProgressMode.WindowsPropertySheetAnimation;
        }

        [DefaultValue(false)]
        public bool AddAttachmentWithPrompt { get; set; }

        /// <summary>
        /// XML form of the per-add-on settings. FindGlobalAddOnSettings, GetGlobalAddOnSettings and
        /// SaveGlobalAddOnSettings work on the same backing list.
        /// </summary>
        public OptionGlobalAddOnSettings[] AddOnGlobalSettings
        {
            get
            {
                return this.addOnGlobalSettings.ToArray();
            }

            set
            {
                // Clearing first means a null or empty array removes every add-on setting.
                this.addOnGlobalSettings.Clear();
                if (!value.IsNullOrEmpty())
                {
                    this.addOnGlobalSettings.AddRange(value);
                }
            }
        }

        [DefaultValue(false)]
        public bool AdvancedUIMode { get; set; }

        [DefaultValue(true)]
        public bool AllowEmptyRDPPassword { get; set; }

        [DefaultValue(false)]
        public bool AllowTreeViewcolumnSorting { get; set; }

        [DefaultValue(false)]
        public bool AlwaysOnTop { get; set; }

        [DefaultValue(false)]
        public bool AlwaysRestoreWhenOpeningExternal { get; set; }

        [DefaultValue(false)]
        public bool AlwaysRetrieveNewRegistration { get; set; }

        [DefaultValue(false)]
        public bool AlwaysShowGoOfflineButton { get; set; }

        [DefaultValue(ConnectionDisplayMode.Internal)]
        public ConnectionDisplayMode AMTDisplayMode { get; set; }

        [DefaultValue(ConnectionDisplayMode.Internal)]
        public ConnectionDisplayMode AMTKVMDisplayMode { get; set; }

        [DefaultValue(IntelAMTKVMRedirectionType.SOL)]
        public IntelAMTKVMRedirectionType AMTKVMRedirectionType { get; set; }

        [DefaultValue(VNCType.VEVNC)]
        public VNCType AMTKVMVNCType { get; set; }

        [DefaultValue(IntelAMTAuthMethodType.DigestAuthentication)]
        public IntelAMTAuthMethodType AMTWebAuthMethodType { get; set; }

        [DefaultValue(IntelAMTWebSecurityType.Web)]
        public IntelAMTWebSecurityType AMTWebSecurityType { get; set; }

        [DefaultValue(true)]
        public bool AppActivateAutoFocus { get; set; }

        [DefaultValue("")]
        public string ApplicationLogPath { get; set; }

        [DefaultValue("")]
        public string ApplicationNameOverride { get; set; }

        [DefaultValue(RDPAudioQualityMode.Dynamic)]
        public RDPAudioQualityMode AudioQualityMode { get; set; }

        [DefaultValue(true)]
        public bool AutoCloseTabOnDisconnect { get; set; }

        [DefaultValue(true)]
        public bool AutoFocusDashboard { get; set; }

        [DefaultValue(true)]
        public bool AutoFocusItemOnTabSelect { get; set; }

        [DefaultValue(false)]
        public bool AutoHideWithMouseHover { get; set; }

        [DefaultValue("")]
        public string AutoHotKeyInstallationPath { get; set; }

        [DefaultValue("")]
        public string AutoIt3InstallationPath { get; set; }

        [DefaultValue(false)]
        public bool AutoLockOnIdle { get; set; }

        [DefaultValue(false)]
        public bool AutoLockOnMinimize { get; set; }

        [DefaultValue(false)]
        public bool AutoLockOnStandby { get; set; }

        [DefaultValue(false)]
        public bool AutoLockOnWindowsLock { get; set; }

        /// <summary>
        /// Lock timeout with a floor. Any stored value below 1 reads back as 5, the same as the
        /// [DefaultValue].
        /// </summary>
        [DefaultValue(5)]
        public int AutoLockTimeOut
        {
            get
            {
                // Example: 0 or -3 reads as 5, while 15 reads as 15. Because XML gets the getter's
                // value, an invalid value is saved as 5, and 5 equals the default, so it is not
                // written at all.
                if (this.autoLockTimeOut < 1)
                {
                    return 5;
                }

                return this.autoLockTimeOut;
            }

            set
            {
                // No validation on write; the clamp happens only when the value is read.
                this.autoLockTimeOut = value;
            }
        }

        [DefaultValue(false)]
        public bool AutoRefreshAwsVirtualMachines { get; set; }

        [DefaultValue(60)]
        public int AutoRefreshStateInterval { get; set; }

        [DefaultValue(false)]
        public bool AutoRefreshTerminalSessions { get; set; }

        [DefaultValue(false)]
        public bool AutoRefreshVMwareHostSystem { get; set; }

        [DefaultValue(false)]
        public bool AutoRefreshXenServerVirtualMachines { get; set; }

        [DefaultValue(false)]
        public bool AutoRegisterSSHFingerprint { get; set; }

        [DefaultValue(false)]
        public bool AutoSelectQuickConnectText { get; set; }

        [DefaultValue("")]
        public string AutoUpdateSuffix { get; set; }

        [DefaultValue(EventMessagePromptMode.Table)]
        public EventMessagePromptMode BeforeConnectionEventMessagePromptMode { get; set; }

        /// <summary>
        /// Initialized to true inline rather than in the constructor body.
        /// </summary>
        [DefaultValue(true)]
        public bool BroadcastCopyMessage { get; set; } = true;

        [DefaultValue(true)]
        public bool CapitalizeRibbonTitles { get; set; }

        [DefaultValue(true)]
        public bool CheckCheckedOutConnectionOnClose { get; set; }

        [DefaultValue(false)]
        public bool CheckForServerAvailabilityForceAutomaticRefresh { get; set; }

        [DefaultValue(10)]
        public int CheckForServerAvailabilityRefreshTimer { get; set; }

        [DefaultValue(false)]
        public bool CheckForUpdateIncludeBeta { get; set; }

        [DefaultValue(true)]
        public bool CheckOpenedConnectionOnClose { get; set; }

        [DefaultValue("")]
        public string ChocolateyInstallationPath { get; set; }

        [DefaultValue("")]
        public string CiscoVPNClientInstallationPath { get; set; }

        [DefaultValue("")]
        public string CitrixInstallationPath { get; set; }

        [DefaultValue(10)]
        public int ClearClipboardDelay { get; set; }

        [DefaultValue(true)]
        public bool ClearFilterWhenOpeningPrivateVault { get; set; }

        [DefaultValue(false)]
        public bool ClearQuickConnectOnExit { get; set; }

        [DefaultValue(true)]
        public bool ClearRDPPasswordOnDisconnect { get; set; }

        [DefaultValue(100)]
        public int ClipboardSecureCopyDelay { get; set; }

        [DefaultValue(CloseAllConnectionAction.DisconnectAll)]
        public CloseAllConnectionAction CloseAllConnectionAction { get; set; }

        [DefaultValue(false)]
        public bool CollapseOnClose { get; set; }

        [DefaultValue(false)]
        public bool CollapseOnOpenEmbedded { get; set; }

        [DefaultValue(false)]
        public bool CollapseRoot { get; set; }

        [DefaultValue(850)]
        public int CommandLineCodePage { get; set; }

        /// <summary>
        /// Holds the theme that is actually saved. The Theme setter writes here, and XML omits it
        /// only while it is System.
        /// </summary>
        [DefaultValue(CommonUITheme.System)]
        public CommonUITheme CommonUITheme { get; set; }

        [DefaultValue(false)]
        public bool CompatibleConsoleMode { get; set; }

        [DefaultValue(true)]
        public bool ConfirmExit { get; set; }

        [DefaultValue(true)]
        public bool ConfirmOnDragAndDropMove { get; set; }
        
        [DefaultValue(ConnectionDetailMode.FixedHeight)]
        public ConnectionDetailMode ConnectionDetailMode { get; set; }

        /// <summary>
        /// Zero is both the CLR default and the attribute value, so no constructor assignment is
        /// needed.
        /// </summary>
        [DefaultValue(0)]
        public int ConnectWhenAvailableSeconds { get; set; }

        [DefaultValue(true)]
        public bool ContextMenuIncludeFavorite { get; set; }

        [DefaultValue(true)]
        public bool ContextMenuIncludeImportExport { get; set; }

        [DefaultValue(true)]
        public bool ContextMenuIncludePlayList { get; set; }

        [DefaultValue(true)]
        public bool ContextMenuIncludeProperties { get; set; }

        [DefaultValue(true)]
        public bool ContextMenuIncludeTreeView { get; set; }

        /// <summary>
        /// No [DefaultValue]; whether it is written is decided by
        /// ShouldSerializeCopyOptionParameters.
        /// </summary>
        public ConnectionCopyParameters CopyOptionParameters { get; set; }

        [DefaultValue(false)]
        public bool CopyOptionResolveVariables { get; set; }

        [DefaultValue(CredentialCopyOptionMode.CopyUsernameThenCopyPassword)]
        public CredentialCopyOptionMode CredentialCopyOption { get; set; }

        /// <summary>
        /// XML form of the custom installation paths. The setter filters out entries with no path
        /// and the getter returns the list as it stands.
        /// </summary>
        public CustomInstallationPath[] CustomInstallationPathArray
        {
            get
            {
                return this.customInstallationPathList.ToArray();
            }

            set
            {
                this.customInstallationPathList.Clear();
                if (value == null)
                {
                    return;
                }

                // Entries with a null or empty Path are dropped on load. Example:
                // [{Path="C:\\tools\\a.exe"}, {Path=""}] keeps only the first. Entries added
                // through CustomInstallationPathList skip this filter.
                foreach (var item in value)
                {
                    if (!string.IsNullOrEmpty(item.Path))
                    {
                        this.customInstallationPathList.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the live backing list, so Add or Remove calls on it change what
        /// CustomInstallationPathArray returns and saves.
        /// </summary>
        [XmlIgnore]
        public List<CustomInstallationPath> CustomInstallationPathList
        {
            get
            {
                return this.customInstallationPathList;
            }
        }

        /// <summary>
        /// Returns the live tool list; XmlIgnore keeps this property out of the XML.
        /// </summary>
        [XmlIgnore]
        public SortableBindingList<ApplicationToolCustom> CustomToolList
        {
            get
            {
                return this.customToolList;
            }
        }

        [DefaultValue("")]
        public string DamewareInstallationPath { get; set; }

        [DefaultValue(DataSourceLocation.Dashboard)]
        public DataSourceLocation DataSourceLocation { get; set; }

        [DefaultValue(AmazonRegionEndpoint.USEast1)]
        public AmazonRegionEndpoint DefaultAWSConsoleRegion { get; set; }

        [DefaultValue("localhost")]
        public string DefaultCertificateCommonName { get; set; }

        [DefaultValue(CertificateKeySize.Size4096)]
        public CertificateKeySize DefaultCertificateKeySize { get; set; }

        [DefaultValue(DefaultBoolean.False)]
        public DefaultBoolean DefaultConnectionTabVisibility { get; set; }

        [DefaultValue(DefaultEntryAction.View)]
        public DefaultEntryAction DefaultContactAction { get; set; }

        [DefaultValue(DefaultEntryAction.View)]
        public DefaultEntryAction DefaultDataEntryAction { get; set; }

        [DefaultValue(ConnectionDisplayMode.External)]
        public ConnectionDisplayMode DefaultDataEntryDisplayMode { get; set; }

        [DefaultValue(DefaultEntryAction.View)]
        public DefaultEntryAction DefaultDocumentAction { get; set; }

        [DefaultValue(DisplayMonitor.UsedForConnection)]
        public DisplayMonitor DefaultDisplayMonitor { get; set; }

        [DefaultValue("")]
        public string DefaultImagePath { get; set; }

        [DefaultValue(DefaultEntryAction.View)]
        public DefaultEntryAction DefaultMacroAction { get; set; }

        [DefaultValue(PuttyApplication.Internal)]
        public PuttyApplication DefaultPuttyApplication { get; set; }

        [DefaultValue(RDPClientSpec.Automatic)]
        public RDPClientSpec DefaultRDPClientSpec { get; set; }

        [DefaultValue(DefaultEntryAction.View)]
        public DefaultEntryAction DefaultSessionAction { get; set; }

        [DefaultValue(RibbonTabType.Home)]
        public RibbonTabType DefaultTabSelectedOnConnection { get; set; }

        [DefaultValue(RibbonTabType.Home)]
        public RibbonTabType DefaultTabSelectedOnItemSelect { get; set; }

        [DefaultValue("")]
        public string DefaultTemplatePath { get; set; }

        [DefaultValue(VNCSelectDisplayMode.AlwaysAsk)]
        public VNCSelectDisplayMode DefaultVNCSelectDisplayMode { get; set; }

        [DefaultValue(DefaultEntryAction.View)]
        public DefaultEntryAction DefaultVPNAction { get; set; }

        [DefaultValue(WebBrowserApplication.Internal)]
        public WebBrowserApplication DefaultWebBrowserApplication { get; set; }

        [DefaultValue(300)]
        public int DetailsRefreshDelay { get; set; }

        [DefaultValue(false)]
        public bool DisableAllEvents { get; set; }

        [DefaultValue(false)]
        public bool DisableAutoUpdate { get; set; }

        [DefaultValue(false)]
        public bool DisableCustomImages { get; set; }

        [DefaultValue(DefaultBoolean.True)]
        public DefaultBoolean EdgeAllowSingleSignOnUsingOSPrimaryAccount { get; set; }

        [DefaultValue(false)]
        public bool EnableOpenH264Decoding { get; set; }

        [DefaultValue(false)]
        public bool DisableEmbedded32ShellExecute { get; set; }

        [DefaultValue(false)]
        public bool DisableEmbeddedRDPErrorMessage { get; set; }

        [DefaultValue(false)]
        public bool DisableEscapeCloseHotKey { get; set; }

        [DefaultValue(false)]
        public bool DisableExecuteTypingMacroBalloon { get; set; }

        [DefaultValue(false)]
        public bool DisableHDPIScaling { get; set; }

        [DefaultValue(false)]
        public bool DisableLockFileMenu { get; set; }

        [DefaultValue(false)]
        public bool DisableLockRibbonQuickToolBar { get; set; }

        [DefaultValue(false)]
        public bool DisableLogoffConfirmationMessage { get; set; }

        [DefaultValue(false)]
        public bool DisableOpenOnEnterKey { get; set; }

        [DefaultValue(false)]
        public bool DisableRDPLocalDevices { get; set; }

        [DefaultValue(false)]
        public bool DisableRDPVirtualChannel { get; set; }

        [DefaultValue(false)]
        public bool DisableRDPWinposstr { get; set; }

        [DefaultValue(false)]
        public bool DisableRibbonQuickToolBar { get; set; }

        [DefaultValue(false)]
        public bool DisableSmartAutoExpandFilter { get; set; }

        [DefaultValue(false)]
        public bool DisableTreeListHorizontalScrollBar { get; set; }

        [DefaultValue(false)]
        public bool DontShowVaultContentTypeSelection { get; set; }

        [DefaultValue(DoubleClickOnTabAction.None)]
        public DoubleClickOnTabAction DoubleClickOnTabAction { get; set; }

        [DefaultValue("")]
        public string DownloadRecordingPath { get; set; }

        [DefaultValue(DuoCapability.Auto)]
        public DuoCapability DuoAutoCapability { get; set; }

        /// <summary>
        /// Plain wrapper over the backing field. The setter accepts null, and
        /// ShouldSerializeDuplicateEntryReportConfiguration then reads IsEmpty on whatever is
        /// stored.
        /// </summary>
        public DuplicateEntryReportConfiguration DuplicateEntryReportConfiguration
        {
            get { return this.duplicateEntryReportConfiguration; }
            set { this.duplicateEntryReportConfiguration = value; }
        }

        /// <summary>
        /// XmlArray renames the element, so the file uses DwlKeyArray while code uses
        /// DwlKeyArrayLegacy; renaming the property does not change the XML.
        /// </summary>
        [XmlArray("DwlKeyArray")]
        public string[] DwlKeyArrayLegacy
        {
            get
            {
                return this.dwlKeys.ToArray();
            }

            set
            {
                // Cleared before the null check, so null leaves no keys.
                this.dwlKeys.Clear();
                if (value == null)
                {
                    return;
                }

                this.dwlKeys.AddRange(value);
            }
        }

        [DefaultValue(1200)]
        public int EmbeddedDelay { get; set; }

        [DefaultValue(310)]
        public int EmbeddedSplitterDistance { get; set; }

        [DefaultValue(true)]
        public bool EnablePluginsInEmbeddedChrome { get; set; }

        [DefaultValue(false)]
        public bool EnableRebexLogging { get; set; }

        [DefaultValue(true)]
        public bool EnsureKeePassPresent { get; set; }

        [DefaultValue(false)]
        public bool ExcludeDisabledAndExpired { get; set; }

        /// <summary>
        /// XML form of the executable overrides, going through ExecutableOverrideList. Unlike
        /// CustomInstallationPathArray, this setter keeps entries with an empty Path.
        /// </summary>
        public CustomInstallationPath[] ExecutableOverrideArray
        {
            get
            {
                return this.ExecutableOverrideList.ToArray();
            }

            set
            {
                this.ExecutableOverrideList.Clear();
                if (value == null)
                {
                    return;
                }

                this.ExecutableOverrideList.AddRange(value);
            }
        }

        /// <summary>
        /// Returns the live override list; ResetInstallationPaths clears it through this property.
        /// </summary>
        [XmlIgnore]
        public List<CustomInstallationPath> ExecutableOverrideList
        {
            get
            {
                return this.executableOverrideList;
            }
        }

        [DefaultValue(false)]
        public bool ExpandSelectionTreeView { get; set; }

        [DefaultValue(false)]
        public bool FavoriteApplyFilter { get; set; }

        [DefaultValue(true)]
        public bool FavoriteListViewShowGroups { get; set; }

        [DefaultValue(true)]
        public bool FavoriteShowSubConnections { get; set; }

        [DefaultValue("")]
        public string FilezillaInstallationPath { get; set; }

        /// <summary>
        /// XML form of the quick filters; blank entries are dropped on the way out but not on the
        /// way in.
        /// </summary>
        public string[] FilterArray
        {
            get
            {
                var filters = new List<string>();

                foreach (var filter in this.Filters)
                {
                    // NullToEmpty lets a null entry through Trim without throwing, and
                    // whitespace-only strings count as empty. Example: Filters = ["srv01", "  ",
                    // null] gives ["srv01"].
                    if (string.IsNullOrEmpty(filter.NullToEmpty().Trim()))
                    {
                        continue;
                    }

                    filters.Add(filter);
                }

                return filters.ToArray();
            }

            set
            {
                // Keeps every entry it receives, blanks included; they stay in Filters until the
                // getter filters them out at the next save.
                this.Filters.Clear();
                if (value == null)
                {
                    return;
                }

                foreach (var filter in value)
                {
                    this.Filters.Add(filter);
                }
            }
        }

        [DefaultValue(300)]
        public int FilterInterval { get; set; }

        /// <summary>
        /// Live filter list, not written directly (XmlIgnore); FilterArray is its saved form.
        /// </summary>
        [XmlIgnore]
        public SortableBindingList<string> Filters
        {
            get
            {
                return this.filters;
            }
        }

        [DefaultValue(false)]
        public bool FilterTreeListOnlyOnEnterKey { get; set; }

        [DefaultValue(false)]
        public bool FilterTreeListOnlyOnEnterKeySearchOption { get; set; }

        [DefaultValue("")]
        public string FirefoxInstallationPath { get; set; }

        [DefaultValue(false)]
        public bool FocusListByDefault { get; set; }

        [DefaultValue(true)]
        public bool ForceFullReconnectWithRDPGateway { get; set; }

        [DefaultValue(true)]
        public bool ForceRestoreWithDesktopShortcut { get; set; }

        [DefaultValue(false)]
        public bool ForceShowSessionListAtStartup { get; set; }

        [DefaultValue(ConnectionLogGridDateKind.Local)]
        public ConnectionLogGridDateKind FreConnectionLogListGridDateKind { get; set; }

        [DefaultValue(FreeRDPGatewayTransport.Auto)]
        public FreeRDPGatewayTransport FreeRDPGatewayTransport { get; set; }

        [DefaultValue("")]
        public string GoogleChromeInstallationPath { get; set; }

        [DefaultValue(true)]
        public bool GrabInput { get; set; }

        [DefaultValue(250)]
        public int GroupDashboardDisplayMax { get; set; }

        [DefaultValue(GroupDashboardDisplayMode.Smooth)]
        public GroupDashboardDisplayMode GroupDashboardDisplayMode { get; set; }

        [DefaultValue(false)]
        public bool HDPIForceScaleToolStrip { get; set; }

        [DefaultValue(false)]
        public bool HideConnectionAttachmentsPanel { get; set; }

        [DefaultValue(false)]
        public bool HideConnectionConfluencePanel { get; set; }

        [DefaultValue(false)]
        public bool HideConnectionDocumentationPanel { get; set; }

        [DefaultValue(false)]
        public bool HideConnectionInformationPanel { get; set; }

        [DefaultValue(false)]
        public bool HideConnectionLogsPanel { get; set; }

        [DefaultValue(false)]
        public bool HideConnectionMacroScriptPanel { get; set; }

        [DefaultValue(false)]
        public bool HideConnectionOverviewPanel { get; set; }

        [DefaultValue(false)]
        public bool HideConnectionPermissionsPanel { get; set; }

        [DefaultValue(false)]
        public bool HideConnectionRecordingsPanel { get; set; }

        [DefaultValue(false)]
        public bool HideConnectionRemoteManagementPanel { get; set; }

        [DefaultValue(false)]
        public bool HideContactConfluencePanel { get; set; }

        [DefaultValue(false)]
        public bool HideContactAttachmentsPanel { get; set; }

        [DefaultValue(false)]
        public bool HideContactDocumentationPanel { get; set; }

        [DefaultValue(false)]
        public bool HideContactOverviewPanel { get; set; }

        [DefaultValue(false)]
        public bool HideContactPermissionsPanel { get; set; }

        [DefaultValue(false)]
        public bool HideCredentialAttachmentsPanel { get; set; }

        [DefaultValue(false)]
        public bool HideCredentialConfluencePanel { get; set; }

        [DefaultValue(false)]
        public bool HideCredentialDocumentationPanel { get; set; }

        [DefaultValue(false)]
        public bool HideCredentialLogsPanel { get; set; }

        [DefaultValue(false)]
        public bool HideCredentialOverviewPanel { get; set; }

        [DefaultValue(false)]
        public bool HideCredentialPermissionsPanel { get; set; }

        [DefaultValue(false)]
        public bool HideCredentialReferencedByPanel { get; set; }

        [DefaultValue(false)]
        public bool HideDataEntryConfluencePanel { get; set; }

        [DefaultValue(false)]
        public bool HideDataEntryAttachmentsPanel { get; set; }

        [DefaultValue(false)]
        public bool HideDataEntryDocumentationPanel { get; set; }

        [DefaultValue(false)]
        public bool HideDataEntryInformationPanel { get; set; }

        [DefaultValue(false)]
        public bool HideDataEntryLogsPanel { get; set; }

        [DefaultValue(false)]
        public bool HideDataEntryOverviewPanel { get; set; }

        [DefaultValue(false)]
        public bool HideDataEntryPermissionsPanel { get; set; }

        [DefaultValue(false)]
        public bool HideDataEntrySummaryPanel { get; set; }

        [DefaultValue(false)]
        public bool HideDocumentAttachmentsPanel { get; set; }

        [DefaultValue(false)]
        public bool HideDocumentConfluencePanel { get; set; }

        [DefaultValue(false)]
        public bool HideDocumentDocumentationPanel { get; set; }

        [DefaultValue(false)]
        public bool HideDocumentOverviewPanel { get; set; }

        [DefaultValue(false)]
        public bool HideDocumentPermissionsPanel { get; set; }

        [DefaultValue(false)]
        public bool HideEntryCountLabel { get; set; }

        [DefaultValue(false)]
        public bool HideGroupConfluencePanel { get; set; }

        [DefaultValue(false)]
        public bool HideGroupAttachmentsPanel { get; set; }

        [DefaultValue(false)]
        public bool HideGroupDocumentationPanel { get; set; }

        [DefaultValue(false)]
        public bool HideGroupEntriesPanel { get; set; }

        [DefaultValue(false)]
        public bool HideGroupOverviewPanel { get; set; }

        [DefaultValue(false)]
        public bool HideGroupPermissionsPanel { get; set; }

        [DefaultValue(false)]
        public bool HideMacroScriptToolConfluencePanel { get; set; }

        [DefaultValue(false)]
        public bool HideMacroScriptToolDocumentationPanel { get; set; }

        [DefaultValue(false)]
        public bool HideMacroScriptToolOverviewPanel { get; set; }

        [DefaultValue(false)]
        public bool HideMacroScriptToolPermissionsPanel { get; set; }

        [DefaultValue(false)]
        public bool HideMdiOverflow { get; set; }

        [DefaultValue(false)]
        public bool HideRootAdministrationPanel { get; set; }

        [DefaultValue(false)]
        public bool HideRootRecordingsPanel { get; set; }

        [DefaultValue(false)]
        public bool HideRootLogsPanel { get; set; }

        [DefaultValue(false)]
        public bool HideRootAttachmentsPanel { get; set; }

        [DefaultValue(false)]
        public bool HideRootDocumentationPanel { get; set; }

        [DefaultValue(false)]
        public bool HideRootOverviewPanel { get; set; }

        [DefaultValue(false)]
        public bool HideRootPermissionsPanel { get; set; }

        [DefaultValue(false)]
        public bool HideRootConfluencePanel { get; set; }

        [DefaultValue(false)]
        public bool HideSmartFolderEntriesPanel { get; set; }

        [DefaultValue(false)]
        public bool HideSmartFolderOverviewPanel { get; set; }

        [DefaultValue(false)]
        public bool HideTabStripPageIcons { get; set; }

        [DefaultValue(false)]
        public bool HideUsernameLabel { get; set; }

        [DefaultValue(false)]
        public bool HideVersionLabel { get; set; }

        [DefaultValue(false)]
        public bool HideVPNAttachmentsPanel { get; set; }

        [DefaultValue(false)]
        public bool HideVPNConfluencePanel { get; set; }

        [DefaultValue(false)]
        public bool HideVPNDocumentationPanel { get; set; }

        [DefaultValue(false)]
        public bool HideVPNLogsPanel { get; set; }

        [DefaultValue(false)]
        public bool HideVPNOverviewPanel { get; set; }

        [DefaultValue(false)]
        public bool HideVPNPermissionsPanel { get; set; }

        [DefaultValue(false)]
        public bool HideVPNReferencedByPanel { get; set; }

        [DefaultValue(false)]
        public bool HighlightActiveTab { get; set; }

        [DefaultValue("")]
        public string HpRGSInstallationPath { get; set; }

        [DefaultValue(19443)]
        public int HttpBrowserLinkerRDMPort { get; set; }

        [DefaultValue("")]
        public string HyperVInstallationPath { get; set; }
        [DefaultValue(true)]
        public bool CheckForServerCertificateRevocation { get; set; } = true;

        [DefaultValue(IntelAMTKVMRedirectionType.SOL)]
        public IntelAMTKVMRedirectionType IntelAMTKVMRedirectionType { get; set; }

        [DefaultValue(3)]
        public int IsOnlineVPNPacketCount { get; set; }

        [DefaultValue(JumpDisplayClue.RowBelowTitle)]
        public JumpDisplayClue JumpDisplayClue { get; set; }

        [DefaultValue(60)]
        public int KeePassDelay { get; set; }

        [DefaultValue("")]
        public string KeePassInstallationPath { get; set; }

        [DefaultValue(TriStateBoolean.TriStateUseGrayed)]
        public TriStateBoolean KeePassOnlyFilterOnEnter { get; set; }

        [DefaultValue(2000)]
        public int KeepOpenedOnDisconnectPingWait { get; set; }
        [DefaultValue(true)]
        public bool KeepSelectionOnClearFilter { get; set; }

        [DefaultValue(false)]
        public bool LargeFont { get; set; }

        [DefaultValue(true)]
        public bool LastPassIsDesktopMode { get; set; }

        [DefaultValue(0)]
        public int LastSizeOfAddOnInfos { get; set; }

        [DefaultValue(true)]
        public bool LoadSessionToolInSessions { get; set; }

        [DefaultValue(DateFilter.LastMonth)]
        public DateFilter LocalLogDateFilter { get; set; }

        [DefaultValue(true)]
        public bool LocalLogDateUsed { get; set; }

        [DefaultValue(false)]
        public bool LocalLogErrorSilentUsed { get; set; }

        [DefaultValue(false)]
        public bool LocalLogErrorUsed { get; set; }

        [DefaultValue(false)]
        public bool LocalLogFatalErrorUsed { get; set; }

        [DefaultValue(false)]
        public bool LocalLogInfoUsed { get; set; }

        [DefaultValue("")]
        public string LocalLogMessage { get; set; }

        [DefaultValue(false)]
        public bool LocalLogMessageUsed { get; set; }

        [DefaultValue("")]
        public string LocalLogVersion { get; set; }

        [DefaultValue(false)]
        public bool LocalLogVersionUsed { get; set; }

        [DefaultValue(false)]
        public bool LockIntegratedSecurityForceCurrentlyLoggedOnUser { get; set; }

        [DefaultValue(DateFilter.LastMonth)]
        public DateFilter LogConnectionDateFilter { get; set; }

        [DefaultValue(false)]
        public bool LogConnectionDateFilterGetAll { get; set; }

        [DefaultValue(DateFilter.LastMonth)]
        public DateFilter LogGlobalDateFilter { get; set; }

        [DefaultValue(ConnectionLogGridDateKind.Local)]
        public ConnectionLogGridDateKind LogGlobalDateKind { get; set; }

        [DefaultValue(true)]
        public bool LogGlobalDateUsed { get; set; }

        [DefaultValue("")]
        public string LogGlobalGroupName { get; set; }

        [DefaultValue("")]
        public string LogGlobalMachineName { get; set; }

        [DefaultValue("")]
        public string LogGlobalMessage { get; set; }

        [DefaultValue("")]
        public string LogGlobalOnCloseComments { get; set; }

        [DefaultValue("")]
        public string LogGlobalOnOpenComments { get; set; }

        [DefaultValue("")]
        public string LogGlobalUserName { get; set; }

        [DefaultValue(DateFilter.LastMonth)]
        public DateFilter LoginAttemptDateFilter { get; set; }

        [DefaultValue(true)]
        public bool LoginAttemptDateUsed { get; set; } = true;

        [DefaultValue("")]
        public string LoginAttemptFailType { get; set; }

        [DefaultValue("")]
        public string LoginAttemptIP { get; set; }

        [DefaultValue("")]
        public string LoginAttemptPlatform { get; set; }

        [DefaultValue("")]
        public string LoginAttemptSource { get; set; }

        [DefaultValue("")]
        public string LoginAttemptUserName { get; set; }

        [DefaultValue(400)]
        public int LogMeInProcessTime { get; set; }

        [DefaultValue(10)]
        public int LogMessageFilterMaxItem { get; set; }

        /// <summary>
        /// XML form of the log-message filters. The getter reads the LogMessageFilters property
        /// while the setter writes the logMessageFilters field directly.
        /// </summary>
        public string[] LogMessageFiltersArray
        {
            get
            {
                var filters = new List<string>();

                foreach (var filter in this.LogMessageFilters)
                {
                    // Uses the same blank test as FilterArray: null, empty and whitespace-only
                    // entries are not saved.
                    if (string.IsNullOrEmpty(filter.NullToEmpty().Trim()))
                    {
                        continue;
                    }

                    filters.Add(filter);
                }

                return filters.ToArray();
            }

            set
            {
                // Replaces all filters, keeping blank entries until the next read through the
                // getter.
                this.logMessageFilters.Clear();
                if (value == null)
                {
                    return;
                }

                foreach (var filter in value)
                {
                    this.logMessageFilters.Add(filter);
                }
            }
        }

        [DefaultValue(10)]
        public int LogOnCloseCommentsFilterMaxItem { get; set; }

        /// <summary>
        /// Live list of on-close comment filters, saved through LogOnCloseCommentsFiltersArray.
        /// </summary>
        [XmlIgnore]
        public SortableBindingList<string> LogOnCloseCommentsFilters
        {
            get
            {
                return this.logOnCloseCommentsFilters;
            }
        }

        /// <summary>
        /// Same copy-and-drop-blanks getter and clear-and-refill setter as FilterArray.
        /// </summary>
        public string[] LogOnCloseCommentsFiltersArray
        {
            get
            {
                var filters = new List<string>();

                foreach (var filter in this.LogOnCloseCommentsFilters)
                {
                    if (string.IsNullOrEmpty(filter.NullToEmpty().Trim()))
                    {
                        continue;
                    }

                    filters.Add(filter);
                }

                return filters.ToArray();
            }

            set
            {
                this.logOnCloseCommentsFilters.Clear();
                if (value == null)
                {
                    return;
                }

                foreach (var filter in value)
                {
                    this.logOnCloseCommentsFilters.Add(filter);
                }
            }
        }

        [DefaultValue(10)]
        public int LogOnOpenCommentsFilterMaxItem { get; set; }

        /// <summary>
        /// Live list of on-open comment filters, saved through LogOnOpenCommentsFiltersArray.
        /// </summary>
        [XmlIgnore]
        public SortableBindingList<string> LogOnOpenCommentsFilters
        {
            get
            {
                return this.logOnOpenCommentsFilters;
            }
        }

        /// <summary>
        /// Same pattern as LogOnCloseCommentsFiltersArray, applied to the on-open list.
        /// </summary>
        public string[] LogOnOpenCommentsFiltersArray
        {
            get
            {
                var filters = new List<string>();

                foreach (var filter in this.LogOnOpenCommentsFilters)
                {
                    if (string.IsNullOrEmpty(filter.NullToEmpty().Trim()))
                    {
                        continue;
                    }

                    filters.Add(filter);
                }

                return filters.ToArray();
            }

            set
            {
                this.logOnOpenCommentsFilters.Clear();
                if (value == null)
                {
                    return;
                }

                foreach (var filter in value)
                {
                    this.logOnOpenCommentsFilters.Add(filter);
                }
            }
        }

        [DefaultValue(0)]
        public int MainFormMinimalHeight { get; set; }

        [DefaultValue(0)]
        public int MainFormMinimalWidth { get; set; }

        [DefaultValue(false)]
        public bool MinimizeOnClose { get; set; }

        [DefaultValue(false)]
        public bool MinimizeOnOpenExternal { get; set; }

        [DefaultValue(OpenConnectionMode.OpenEmbedded)]
        public OpenConnectionMode NavBarDefaultOpenConnectionMode { get; set; }

        [DefaultValue(false)]
        public bool NetworkScanEditImported { get; set; }

        [DefaultValue(false)]
        public bool NewTwoFactorUpgrade { get; set; }

        [DefaultValue(7)]
        public int NotificationDelay { get; set; }

        [DefaultValue(false)]
        public bool OfflineNtfsEncryption { get; set; }
        [DefaultValue(10000)]
        public int OpenedConnectionAutoRefreshInterval { get; set; }

        [DefaultValue(true)]
        public bool OpenSessionShortcutSilent { get; set; }

        public bool OptionsLoaded { get; set; }

        [DefaultValue(PasswordManagerProFilterMode.Auto)]
        public PasswordManagerProFilterMode PasswordManagerProFilterMode { get; set; }

        [DefaultValue("")]
        public string PasswordVaultManagerInstallationPath { get; set; }

        [DefaultValue("")]
        public string PCAnywhereInstallationPath { get; set; }

        [DefaultValue("")]
        public string PCAnywherePath { get; set; }

        [DefaultValue(false)]
        public bool PersonalApplyFilter { get; set; }

        [DefaultValue(false)]
        public bool PingBeforeLoadFromInventory { get; set; }

        [DefaultValue(PingConnectionMode.Single)]
        public PingConnectionMode PingConnectionMode { get; set; }

        [DefaultValue(false)]
        public bool PingContinuousUndocked { get; set; }

        [DefaultValue(500)]
        public int PingContinuousWaitTime { get; set; }

        [DefaultValue(true)]
        public bool PortGeneratorBoundaries { get; set; }

        [DefaultValue(1024)]
        public int PortGeneratorFromValue { get; set; }

        [DefaultValue(false)]
        public bool PortGeneratorIncludePortsUsedInSessions { get; set; }

        [DefaultValue(false)]
        public bool PortGeneratorIncludeRegisteredPorts { get; set; }

        [DefaultValue(false)]
        public bool PortGeneratorIncludeWellKnownPorts { get; set; }

        [DefaultValue(65535)]
        public int PortGeneratorToValue { get; set; }

        [DefaultValue(5)]
        public int PortScanTimeout { get; set; }

        [DefaultValue(192)]
        public int PowerShellBufferSizeCols { get; set; }

        [DefaultValue(4000)]
        public int PowerShellBufferSizeRows { get; set; }

        [DefaultValue(PowerShellExecutionMode.Desktop)]
        public PowerShellExecutionMode PowerShellExecutionMode { get; set; }

        [DefaultValue("")]
        public string PowerShellInstallationPath { get; set; }

        [DefaultValue(192)]
        public int PowerShellWindowSizeCols { get; set; }

        [DefaultValue(84)]
        public int PowerShellWindowSizeRows { get; set; }

        [DefaultValue(false)]
        public bool ProfilerIncludeTimestamp { get; set; }

        [DefaultValue(true)]
        public bool ProfilerShowByThread { get; set; }

        [DefaultValue(false)]
        public bool PromptDataSourceOnStartUp { get; set; }

        [DefaultValue(true)]
        public bool PromptForCredentialsOnEmptyPrivateVaultSearchResult { get; set; }

        [DefaultValue("")]
        public string PSExecInstallationPath { get; set; }

        [DefaultValue("")]
        public string PuttyInstallationPath { get; set; }

        /// <summary>
        /// Live quick-connect history; XmlIgnore, so it is saved through QuickConnectArray.
        /// </summary>
        [XmlIgnore]
        public SortableBindingList<string> QuickConnect
        {
            get
            {
                return this.quickConnect;
            }
        }

        /// <summary>
        /// XML form of the quick-connect history. Blank items are skipped when read, and the order
        /// of the live list is kept.
        /// </summary>
        public string[] QuickConnectArray
        {
            get
            {
                var quickConnect = new List<string>();

                foreach (var item in this.QuickConnect)
                {
                    // Example: ["host-a", "", " host-b "] gives ["host-a", " host-b "], because
                    // items are trimmed only for the blank test and stored untrimmed.
                    if (string.IsNullOrEmpty(item.NullToEmpty().Trim()))
                    {
                        continue;
                    }

                    quickConnect.Add(item);
                }

                return quickConnect.ToArray();
            }

            set
            {
                // Cleared first; a null value leaves the history empty.
                this.quickConnect.Clear();
                if (value == null)
                {
                    return;
                }

                foreach (var item in value)
                {
                    this.quickConnect.Add(item);
                }
            }
        }

        [DefaultValue(10)]
        public int QuickConnectMaxItem { get; set; }

        [DefaultValue("")]
        public string QuickConnectPrefix { get; set; }

        [DefaultValue(true)]
        public bool QuickConnectSorted { get; set; }

        [DefaultValue("RDP")]
        public string QuickConnectType { get; set; }

        [DefaultValue("")]
        public string RadminInstallationPath { get; set; }

        [DefaultValue("")]
        public string RDClientAdditionalParameters { get; set; }

        [DefaultValue("")]
        public string RDClientInstallationPath { get; set; }

        [DefaultValue(ApplicationIntegrationMode.Master)]
        public ApplicationIntegrationMode RDPApplicationIntegrationMode { get; set; }

        [DefaultValue(false)]
        public bool RDPDisableRunDialogCheck { get; set; }

        [DefaultValue(ScreenSize.UseSessionSize)]
        public ScreenSize RDPDisplaySize { get; set; }

        [DefaultValue("")]
        public string RDPKeyboardLayout { get; set; }

        [DefaultValue(DefaultBoolean.Unset)]
        public DefaultBoolean RDPLoadAddOnsMode { get; set; }

        [DefaultValue(false)]
        public bool RDPLogOffDisableOnMultipleSelection { get; set; }

        [DefaultValue(RDPLogOffMethod.LogOff)]
        public RDPLogOffMethod RDPLogOffMethod { get; set; }

        [DefaultValue(ReconnectMode.ReconnectIfDisconnected)]
        public ReconnectMode RDPReconnectMode { get; set; }

        [DefaultValue(true)]
        public bool RDPReconnectOnWorkAreaMonitorChange { get; set; }

        [DefaultValue(RDPScreenSizingMode.AlwaysOpenOnPrimaryMonitor)]
        public RDPScreenSizingMode RDPScreenSizingMode { get; set; }

        [DefaultValue(DefaultBoolean.Unset)]
        public DefaultBoolean RDPSendInputAsUnicode { get; set; }

        [DefaultValue(RDPVersion.Auto)]
        public RDPVersion RDPVersion { get; set; }

        [DefaultValue(false)]
        public bool ReconnectOnDoubleClick { get; set; }

        [DefaultValue(false)]
        public bool RedirectCrmToStaging { get; set; }

        [DefaultValue("")]
        public string RemoteAssistanceInstallationPath { get; set; }

        [DefaultValue(DateFilter.LastDay)]
        public DateFilter RemoteEventDateFilter { get; set; }

        [DefaultValue(RemoteEventLog.ApplicationLog)]
        public RemoteEventLog RemoteEventLog { get; set; }

        [DefaultValue(RemoteEventType.Error)]
        public RemoteEventType RemoteEventType { get; set; }

        /// <summary>
        /// XML form of the reports; ShouldSerializeReportsArray decides whether it is written.
        /// </summary>
        public OptionReport[] ReportsArray
        {
            get
            {
                return this.reports.ToArray();
            }

            set
            {
                this.reports.Clear();
                if (value == null)
                {
                    return;
                }

                this.reports.AddRange(value);
            }
        }

        [DefaultValue(RepositoryLocation.MainWindow)]
        public RepositoryLocation RepositoryLocation { get; set; }

        [DefaultValue(true)]
        public bool ResetFilterSettings { get; set; }

        [DefaultValue(true)]
        public bool ResetFormsPlacement { get; set; }

        [DefaultValue(true)]
        public bool ResetNavigationPaneLayout { get; set; }

        [DefaultValue(true)]
        public bool ResetQuickAccessToolBarLayout { get; set; }

        [DefaultValue(true)]
        public bool ResetTreeColumns { get; set; }

        [DefaultValue(true)]
        public bool ResetWindowsLayout { get; set; }

        [DefaultValue("")]
        public string SafariInstallationPath { get; set; }

        /// <summary>
        /// XML form of saved log filters; null entries are skipped on read so the XML never holds
        /// empty filter elements.
        /// </summary>
        public LogFilter[] SavedLogFilterArray
        {
            get
            {
                var logs = new List<LogFilter>();

                foreach (var log in this.SavedLogFilterList)
                {
                    if (log == null)
                    {
                        continue;
                    }

                    logs.Add(log);
                }

                return logs.ToArray();
            }

            set
            {
                // Keeps every entry including nulls; they are filtered only when read through this
                // getter.
                this.savedLogFilterList.Clear();
                if (value == null)
                {
                    return;
                }

                foreach (var log in value)
                {
                    this.savedLogFilterList.Add(log);
                }
            }
        }

        /// <summary>
        /// Live list, which can take nulls directly; SavedLogFilterArray is what reaches XML.
        /// </summary>
        [XmlIgnore]
        public List<LogFilter> SavedLogFilterList
        {
            get
            {
                return this.savedLogFilterList;
            }
        }

        [DefaultValue(94)]
        public int ScreenshotJpegQuality { get; set; }

        [DefaultValue(ConnectionCategory.Sessions)]
        public ConnectionCategory SelectedNewEntryConnectionCategory { get; set; }

        [DefaultValue(false)]
        public bool TerminalSendOptionAsAlt { get; set; }

        [DefaultValue(WebBrowserApplication.Internal)]
        public WebBrowserApplication ServerRemoteManagementWebBrowserApplication { get; set; }

        [DefaultValue(true)]
        public bool ServerRemoteManagementWebBrowserEmbedded { get; set; }

        [DefaultValue(SessionRecordingVisualIndicatorMode.None)]
        public SessionRecordingVisualIndicatorMode SessionRecordingVisualIndicatorMode { get; set; }

        /// <summary>
        /// XML form of the shortcut definitions, with the same clear-then-fill setter as
        /// ApplicationShortcuts.
        /// </summary>
        public ShortcutDefinition[] ShortcutDefinitions
        {
            get
            {
                return this.shortcutDefinitions.ToArray();
            }

            set
            {
                this.shortcutDefinitions.Clear();
                if (!value.IsNullOrEmpty<ShortcutDefinition>())
                {
                    this.shortcutDefinitions.AddRange(value);
                }
            }
        }

        [DefaultValue(ShortcutOverlayMode.Disabled)]
        public ShortcutOverlayMode ShortcutOverlayMode { get; set; }

        [DefaultValue(false)]
        public bool ShowAdvancedPVMEntry { get; set; }

        /// <summary>
        /// Derived and read-only, so XmlSerializer does not write it. It is true only when
        /// DebugLevel is exactly 10; 9 or 11 give false.
        /// </summary>
        public bool ShowCommandLineParams
        {
            get
            {
                return this.DebugLevel == 10;
            }
        }

        [DefaultValue(false)]
        public bool ShowCopyActionsInSessionDashboard { get; set; }

        [DefaultValue(false)]
        public bool ShowContactSubConnections { get; set; }

        [DefaultValue(true)]
        public bool ShowCredentialInTrayIcon { get; set; }

        [DefaultValue(false)]
        public bool ShowCredentialSubConnections { get; set; }

        [DefaultValue(true)]
        public bool ShowFavoriteInConnectionList { get; set; }

        [DefaultValue(true)]
        public bool ShowFilterDialogOnDoubleClick { get; set; }

        [DefaultValue(false)]
        public bool ShowFooterEmbedded { get; set; }

        [DefaultValue(true)]
        public bool ShowFooterSectionPane { get; set; }

        [DefaultValue(false)]
        public bool ShowGroupInTabTitle { get; set; }

        [DefaultValue(false)]
        public bool ShowNetwrixPasswordSecureMyAccountSetting { get; set; }

        [DefaultValue(true)]
        public bool ShowHeaderSectionPane { get; set; }

        [DefaultValue(false)]
        public bool ShowLiveSession { get; set; }

        [DefaultValue(false)]
        public bool ShowOnlyFavoriteInTrayIcon { get; set; }

        [DefaultValue(false)]
        public bool ShowPingTimeStamps { get; set; }

        [DefaultValue(true)]
        public bool ShowSplashscreen { get; set; }

        [DefaultValue(true)]
        public bool ShowSubTemplateInAddEntry { get; set; }

        [DefaultValue(false)]
        public bool ShowSyncSubConnections { get; set; }
        [DefaultValue(true)]
        public bool ShowTabbedGroupSectionBar { get; set; }

        [DefaultValue(true)]
        public bool ShowTabbedGroupSectionPane { get; set; }

        [DefaultValue(true)]
        public bool ShowTabbedSectionPane { get; set; }

        [DefaultValue(false)]
        public bool ShowTabTitleGroupInApplicationBar { get; set; }

        [DefaultValue(true)]
        public bool ShowTabTitleInApplicationBar { get; set; }

        [DefaultValue(false)]
        public bool ShowTreeViewLines { get; set; }

        [DefaultValue(true)]
        public bool ShowWelcomePage { get; set; }

        [DefaultValue("")]
        public string SkypeInstallationPath { get; set; }

        [DefaultValue("")]
        public string SNMPInstallationPath { get; set; }

        [DefaultValue("")]
        public string SonicVPNClientInstallationPath { get; set; }

        [DefaultValue(0)]
        public int SplitterDistance { get; set; }

        [DefaultValue("#555555")]
        public string SSHTerminalColorBrightBlack { get; set; }

        [DefaultValue("#ADAAFF")]
        public string SSHTerminalColorBrightBlue { get; set; }

        [DefaultValue("#AFFFFF")]
        public string SSHTerminalColorBrightCyan { get; set; }

        [DefaultValue("#4DFF44")]
        public string SSHTerminalColorBrightGreen { get; set; }

        [DefaultValue("#FC2BFF")]
        public string SSHTerminalColorBrightMagenta { get; set; }

        [DefaultValue("#FC3B44")]
        public string SSHTerminalColorBrightRed { get; set; }

        [DefaultValue("#FFFFFF")]
        public string SSHTerminalColorBrightWhite { get; set; }

        [DefaultValue("#FFFFAD")]
        public string SSHTerminalColorBrightYellow { get; set; }

        [DefaultValue("#FFFFFF")]
        public string SSHTerminalColorCursorBackground { get; set; }

        [DefaultValue("#000000")]
        public string SSHTerminalColorCursorForeground { get; set; }

        [DefaultValue("#000000")]
        public string SSHTerminalColorDefaultBackground { get; set; }

        [DefaultValue("#FFFFFF")]
        public string SSHTerminalColorDefaultForeground { get; set; }

        [DefaultValue("#000000")]
        public string SSHTerminalColorNormalBlack { get; set; }

        [DefaultValue("#2828FF")]
        public string SSHTerminalColorNormalBlue { get; set; }

        [DefaultValue("#16AFAD")]
        public string SSHTerminalColorNormalCyan { get; set; }

        [DefaultValue("#00FF00")]
        public string SSHTerminalColorNormalGreen { get; set; }

        [DefaultValue("#AA00AD")]
        public string SSHTerminalColorNormalMagenta { get; set; }

        [DefaultValue("#FF0000")]
        public string SSHTerminalColorNormalRed { get; set; }

        [DefaultValue("#ADADAD")]
        public string SSHTerminalColorNormalWhite { get; set; }

        [DefaultValue("#ADB006")]
        public string SSHTerminalColorNormalYellow { get; set; }

        [DefaultValue("#FFFFFF")]
        public string SSHTerminalColorSelectionBackground { get; set; }

        [DefaultValue("#000000")]
        public string SSHTerminalColorSelectionForeground { get; set; }

        [DefaultValue("")]
        public string StandardRegistrationDate { get; set; }

        [DefaultValue("")]
        public string StandardRegistrationEmail { get; set; }

        [DefaultValue("")]
        public string StandardRegistrationTag { get; set; }

        /// <summary>
        /// Derived view of StartupFormState. Reading it is exact, but writing false does not undo
        /// Minimized.
        /// </summary>
        [DefaultValue(false)]
        public bool StartMinimized
        {
            // True only when StartupFormState is Minimized.
            get { return this.StartupFormState == StartupFormState.Minimized; }
            // Only true changes anything. Example: with StartupFormState Minimized, setting false
            // leaves it Minimized. Because false is a no-op, a file that holds both elements ends
            // Minimized if either says so.
            set { if (value) { this.StartupFormState = StartupFormState.Minimized; } }
        }

        [DefaultValue(StartupFormState.Normal)]
        public StartupFormState StartupFormState { get; set; }

        [DefaultValue(StartupOnlineState.Online)]
        public StartupOnlineState StartupOnlineState { get; set; }

        [DefaultValue(10)]
        public int SynchronizerAutomaticRefreshTimer { get; set; }

        [DefaultValue(true)]
        public bool SynchronizerEnableExecution { get; set; }

        [DefaultValue(false)]
        public bool SynchronizerForceAutomaticRefresh { get; set; }

        [DefaultValue(UIElementVisibility.Visible)]
        public UIElementVisibility TaskbarVisibility { get; set; }

        [DefaultValue("")]
        public string TeamViewerInstallationPath { get; set; }

        [DefaultValue(true)]
        public bool TeamViewerIsIDAutoFormated { get; set; }

        /// <summary>
        /// Decoded view of TeamViewerManagerSafeDatabaseInfo. It is XmlIgnore, so only the encoded
        /// form is saved, and each get or set runs Key() and UnsafeEncryptionManager.
        /// </summary>
        [XmlIgnore]
        public string TeamViewerManagerDatabaseInfo
        {
            get
            {
                if (string.IsNullOrEmpty(this.TeamViewerManagerSafeDatabaseInfo))
                {
                    return string.Empty;
                }

                return UnsafeEncryptionManager.Deobfuscate(this.TeamViewerManagerSafeDatabaseInfo, Key());
            }

            set
            {
                // Null or "" stores "", which matches the [DefaultValue] of the encoded property,
                // so nothing is written.
                if (string.IsNullOrEmpty(value))
                {
                    this.TeamViewerManagerSafeDatabaseInfo = string.Empty;
                }
                else
                {
                    this.TeamViewerManagerSafeDatabaseInfo = UnsafeEncryptionManager.Obfuscate(value, Key());
                }
            }
        }

        [DefaultValue(TeamViewerManagerDatabaseType.Sql)]
        public TeamViewerManagerDatabaseType TeamViewerManagerDatabaseType { get; set; }

        [DefaultValue(false)]
        public bool TeamViewerManagerIgnoreExistingSession { get; set; }

        /// <summary>
        /// Persisted encoded form of the database info, set either from XML or through the
        /// TeamViewerManagerDatabaseInfo setter.
        /// </summary>
        [DefaultValue("")]
        public string TeamViewerManagerSafeDatabaseInfo { get; set; }

        [DefaultValue(TerminalCursorType.UnderLine)]
        public TerminalCursorType TerminalCursorType { get; set; }

        [DefaultValue(TerminalCursorBlink.Off)]
        public TerminalCursorBlink TerminalCursorBlink { get; set; }

        [DefaultValue(12)]
        public int TerminalFontSize { get; set; }

        [DefaultValue("")]
        public string TightVNCInstallationPath { get; set; }

        public TodoFilterOption TodoFilterOption { get; set; }

        [DefaultValue(false)]
        public bool TodoGlobalAutoRefreshChecked { get; set; }

        [DefaultValue(60)]
        public int TodoRefreshDelay { get; set; }

        /// <summary>
        /// Registration token built on the fly from RegistrationManager static state. It is not
        /// stored in this object; reading and writing it move values to and from
        /// RegistrationManager.
        /// </summary>
        public string Token
        {
            get
            {
                var token = SerializationUtils.SaveObjectToString(new SerialToken
                {
                    Serial = RegistrationManager.Serial,
                    SerialJwt = RegistrationManager.GetJwtForSerial(RegistrationManager.Serial),
                    DataSourceID = RegistrationManager.LicenseDatasourceID
                });

                return UnsafeEncryptionManager.Obfuscate(token, Key());
            }

            set
            {
                // An empty value is ignored and leaves RegistrationManager unchanged.
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                value = UnsafeEncryptionManager.Deobfuscate(value, Key());
                var token = SerializationUtils.LoadObjectFromString<SerialToken>(value, true);

                // Only Serial and DataSourceID are copied back. The JWT in the payload is not
                // applied here; the getter asks GetJwtForSerial for it again on the next read.
                RegistrationManager.Serial = token.Serial;
                RegistrationManager.LicenseDatasourceID = token.DataSourceID;
            }
        }

        [DefaultValue(false)]
        public bool TrayiconIncludeAdhocRDP { get; set; }

        [DefaultValue(true)]
        public bool TrayiconIncludeDataSources { get; set; }

        [DefaultValue(true)]
        public bool TrayiconIncludeExternalTools { get; set; }

        [DefaultValue(true)]
        public bool TrayiconIncludeFilter { get; set; }

        [DefaultValue(true)]
        public bool TrayiconIncludeMaximize { get; set; }

        [DefaultValue(true)]
        public bool TrayiconIncludeMRU { get; set; }

        [DefaultValue(true)]
        public bool TrayiconIncludeOpenedSessions { get; set; }

        [DefaultValue(true)]
        public bool TrayiconIncludePlayList { get; set; }

        [DefaultValue(true)]
        public bool TrayiconIncludeQuickConnect { get; set; }

        [DefaultValue(true)]
        public bool TrayiconIncludeRestore { get; set; }

        [DefaultValue(true)]
        public bool TrayiconIncludeSessions { get; set; }

        [DefaultValue(true)]
        public bool TrayiconIncludeVaults { get; set; }

        [DefaultValue(UIElementVisibility.Visible)]
        public UIElementVisibility TrayiconVisibility { get; set; }

        [DefaultValue(true)]
        public bool TreeViewFullRowSelect { get; set; }

        [DefaultValue(20)]
        public int TreeViewItemHeight { get; set; }

        [DefaultValue(0)]
        public int TreeViewItemIndent { get; set; }

        [DefaultValue("")]
        public string TSXClientInstallationPath { get; set; }

        public OptionUILayout UILayoutOption { get; set; }

        [DefaultValue("")]
        public string UltraVNCInstallationPath { get; set; }

        [DefaultValue("http://daldevel.net/products.htm")]
        public string UpdateRepositoryUri { get; set; }

        /// <summary>
        /// XmlAnyElement collects every element that no property claims, and XmlSerializer writes
        /// them back on save, so settings this class does not know survive a load and save.
        /// </summary>
        [XmlAnyElement]
        public System.Xml.XmlElement[] UnknownProperties { get; set; }

        [DefaultValue(false)]
        public bool UseBasicUI { get; set; }

        [DefaultValue(true)]
        public bool UseBoldFontInTreeView { get; set; }

        [DefaultValue(false)]
        public bool UseClassicDashboard { get; set; }

        [DefaultValue(false)]
        public bool UseClassicTrayIcon { get; set; }

        [DefaultValue(true)]
        public bool UseConnectionColorInTabText { get; set; }

        [DefaultValue(true)]
        public bool UseConnectionLoaderManager { get; set; }

        [DefaultValue(false)]
        public bool UseCurrentDirectoryForFavoriteFolderList { get; set; }

        [DefaultValue(false)]
        public bool UseCurrentDirectoryForMruList { get; set; }

        [DefaultValue(false)]
        public bool UseCurrentDirectoryForOffline { get; set; }

        [DefaultValue(false)]
        public bool UseCurrentDirectoryForPlayList { get; set; }

        [DefaultValue(true)]
        public bool UseDefaultRegistration { get; set; }

        [DefaultValue(true)]
        public bool UseDirectXRenderingInVNC { get; set; }

        [DefaultValue(false)]
        public bool UseLegacyActiveDirectoryComputerLister { get; set; }

        [DefaultValue(false)]
        public bool UseLegacyFavorites { get; set; }

        [DefaultValue(false)]
        public bool UseLegacyFolderImage { get; set; }

        [DefaultValue(false)]
        public bool UseLegacyKeepAlive { get; set; }

        [NoUIOption]
        [DefaultValue(false)]
        public bool DisableUserResetOnRefreshConnections { get; set; }

        [NoUIOption]
        [DefaultValue(false)]
        public bool UseLegacyVaultPopup { get; set; }

        [DefaultValue(false)]
        public bool UseOldPuttyIntegration { get; set; }

        [DefaultValue(false)]
        public bool UseOldRibbon { get; set; }

        [DefaultValue(false)]
        public bool UseOldWebBrowserEngine { get; set; }

        [DefaultValue(true)]
        public bool UseOpenGLRenderingInVNC { get; set; } = true;

        [DefaultValue(DateFilter.LastMonth)]
        public DateFilter UserAccessDateFilter { get; set; }

        [DefaultValue(ConnectionLogGridDateKind.Server)]
        public ConnectionLogGridDateKind UserAccessDateKind { get; set; }

        public DateTime? UserAccessEndDate { get; set; }

        public DateTime? UserAccessStartDate { get; set; }

        [DefaultValue(true)]
        public bool UsePuttyActiveX { get; set; }

        [DefaultValue(true)]
        public bool UseRDPGatewayGenericCredential { get; set; }

        [DefaultValue(true)]
        public bool UseRDPGenericCredential { get; set; }

        /// <summary>
        /// Live user-template list, XmlIgnore; UserTemplatesArray is its saved form.
        /// </summary>
        [XmlIgnore]
        public SortableBindingList<UserInfoTemplate> UserTemplates
        {
            get
            {
                return this.userTemplates;
            }
        }

        /// <summary>
        /// XML form of the user templates; the getter copies the live list.
        /// </summary>
        public UserInfoTemplate[] UserTemplatesArray
        {
            get
            {
                return this.UserTemplates.ToArray();
            }

            set
            {
                // Clears and then adds the value with no null check in this class, so what happens
                // with null depends on SortableBindingList's AddRange.
                this.userTemplates.Clear();
                this.userTemplates.AddRange(value);
            }
        }

        [DefaultValue(true)]
        public bool UseSmartReconnectAction { get; set; }

        [DefaultValue(false)]
        public bool UseSmartReconnectFullscreen { get; set; }

        [DefaultValue(true)]
        public bool UseSQLConnection { get; set; }

        [DefaultValue(true)]
        public bool UseTempFolder { get; set; }

        [DefaultValue(false)]
        public bool UseTouchUI { get; set; }

        [DefaultValue(false)]
        public bool UseWebPageTitleAsMainTabText { get; set; }

        [DefaultValue(VideoRecorderCaptureMethod.DirectX10)]
        public VideoRecorderCaptureMethod VideoRecorderCaptureMethod { get; set; }

        [DefaultValue(5)]
        public int VideoRecorderFrameRate { get; set; }

        [DefaultValue(VideoRecorderFrameSize.Auto)]
        public VideoRecorderFrameSize VideoRecorderFrameSize { get; set; }

        [DefaultValue(DisplayMonitor.Primary)]
        public DisplayMonitor VideoRecorderMonitor { get; set; }

        [DefaultValue(true)]
        public bool VideoRecorderOpenFileLocation { get; set; }

        [DefaultValue(true)]
        public bool VideoRecorderShowCursor { get; set; }

        [DefaultValue(VideoRecorderSource.Native)]
        public VideoRecorderSource VideoRecorderSource { get; set; }

        [DefaultValue("")]
        public string VirtualBoxInstallationPath { get; set; }

        [DefaultValue(240)]
        public int VirtualMachineThumbnailHeight { get; set; }

        [DefaultValue(320)]
        public int VirtualMachineThumbnailWidth { get; set; }

        [DefaultValue("")]
        public string VirtualPCInstallationPath { get; set; }

        [DefaultValue("")]
        public string VMRCInstallationPath { get; set; }

        [DefaultValue("")]
        public string VMwareInfrastructureInstallationPath { get; set; }

        [DefaultValue("")]
        public string VMwarePlayerInstallationPath { get; set; }

        [DefaultValue(false)]
        public bool VmWareUseLegacyPowerCli { get; set; }

        [DefaultValue("")]
        public string VMwareWorkstationInstallationPath { get; set; }

        [DefaultValue("")]
        public string VNCInstallationPath { get; set; }

        [DefaultValue("")]
        public string VNCPlusInstallationPath { get; set; }

        [DefaultValue(5)]
        public int VPNExistingSessionWaitTime { get; set; }

        [DefaultValue(WaitProgressMode.WindowsPropertySheetAnimation)]
        public WaitProgressMode WaitProgressMode { get; set; }

        [DefaultValue(WebBrowserExtensionMode.None)]
        public WebBrowserExtensionMode WebBrowserExtensionMode { get; set; }

        [DefaultValue(false)]
        public bool WebBrowserScriptErrorsSuppressed { get; set; }

        [DefaultValue("")]
        public string WindowsVirtualPCInstallationPath { get; set; }

        [DefaultValue("")]
        public string WinSCPInstallationPath { get; set; }

        [DefaultValue("")]
        public string XenCenterInstallationPath { get; set; }

        [DefaultValue("")]
        public string XLaunchInstallationPath { get; set; }

        /// <summary>
        /// Linear search of the add-on settings for the first entry whose AddOnId matches,
        /// returning null when there is none; Get and Save both rely on it.
        /// </summary>
        public OptionGlobalAddOnSettings FindGlobalAddOnSettings(Guid addOnId)
        {
            foreach (OptionGlobalAddOnSettings addOnSetting in this.addOnGlobalSettings)
            {
                if (addOnSetting.AddOnId == addOnId)
                {
                    return addOnSetting;
                }
            }

            return null;
        }

        public string GetGlobalAddOnSettings(Guid addOnId)
        {
            // Gives the stored Data string, or null when the add-on has no entry; a stored entry
            // with null Data also gives null, so callers cannot tell the two apart.
            var settings = this.FindGlobalAddOnSettings(addOnId);
            if (settings != null)
            {
                return settings.Data;
            }

            return null;
        }

        public object GetProperty(string containerName, string propertyName)
        {
            // Delegates to BusinessHelper.GetProperty, passing this object and the names
            // unchanged.
            return BusinessHelper.GetProperty(this, containerName, propertyName);
        }

        /// <summary>
        /// Builds a TerminalColorList from the 22 SSH colour properties. The Bright colours fill
        /// the Bold slots, CursorForeground becomes ColorCursorText, and CursorBackground becomes
        /// ColorCursorColor.
        /// </summary>
        public TerminalColorList GetSSHTerminalColorList()
        {
            return new TerminalColorList
            {
                ColorDefaultForeground = this.SSHTerminalColorDefaultForeground,
                ColorDefaultBackground = this.SSHTerminalColorDefaultBackground,
                ColorSelectionForeground = this.SSHTerminalColorSelectionForeground,
                ColorSelectionBackground = this.SSHTerminalColorSelectionBackground,
                ColorCursorText = this.SSHTerminalColorCursorForeground,
                ColorCursorColor = this.SSHTerminalColorCursorBackground,
                ColorANSIBlack = this.SSHTerminalColorNormalBlack,
                ColorANSIBlackBold = this.SSHTerminalColorBrightBlack,
                ColorANSIRed = this.SSHTerminalColorNormalRed,
                ColorANSIRedBold = this.SSHTerminalColorBrightRed,
                ColorANSIGreen = this.SSHTerminalColorNormalGreen,
                ColorANSIGreenBold = this.SSHTerminalColorBrightGreen,
                ColorANSIYellow = this.SSHTerminalColorNormalYellow,
                ColorANSIYellowBold = this.SSHTerminalColorBrightYellow,
                ColorANSIBlue = this.SSHTerminalColorNormalBlue,
                ColorANSIBlueBold = this.SSHTerminalColorBrightBlue,
                ColorANSIMagenta = this.SSHTerminalColorNormalMagenta,
                ColorANSIMagentaBold = this.SSHTerminalColorBrightMagenta,
                ColorANSICyan = this.SSHTerminalColorNormalCyan,
                ColorANSICyanBold = this.SSHTerminalColorBrightCyan,
                ColorANSIWhite = this.SSHTerminalColorNormalWhite,
                ColorANSIWhiteBold = this.SSHTerminalColorBrightWhite,
            };
        }

        /// <summary>
        /// Forgets every configured tool path. Each string path becomes "", which equals its
        /// [DefaultValue], so after a save none of them is written.
        /// </summary>
        public void ResetInstallationPaths()
        {
            // Both list properties return the live backing lists, so clearing them also empties
            // CustomInstallationPathArray and ExecutableOverrideArray.
            this.CustomInstallationPathList.Clear();
            this.ExecutableOverrideList.Clear();
            this.AutoHotKeyInstallationPath = string.Empty;
            this.AutoIt3InstallationPath = string.Empty;
            this.ChocolateyInstallationPath = string.Empty;
            this.CiscoVPNClientInstallationPath = string.Empty;
            this.CitrixInstallationPath = string.Empty;
            this.DamewareInstallationPath = string.Empty;
            this.FilezillaInstallationPath = string.Empty;
            this.FirefoxInstallationPath = string.Empty;
            this.GoogleChromeInstallationPath = string.Empty;
            this.HpRGSInstallationPath = string.Empty;
            this.HyperVInstallationPath = string.Empty;
            this.KeePassInstallationPath = string.Empty;
            this.PCAnywhereInstallationPath = string.Empty;
            this.PCAnywherePath = string.Empty;
            this.PSExecInstallationPath = string.Empty;
            this.PasswordVaultManagerInstallationPath = string.Empty;
            this.PowerShellInstallationPath = string.Empty;
            this.PuttyInstallationPath = string.Empty;
            this.RDClientInstallationPath = string.Empty;
            this.RadminInstallationPath = string.Empty;
            this.RemoteAssistanceInstallationPath = string.Empty;
            this.SNMPInstallationPath = string.Empty;
            this.SafariInstallationPath = string.Empty;
            this.SkypeInstallationPath = string.Empty;
            this.SonicVPNClientInstallationPath = string.Empty;
            this.TSXClientInstallationPath = string.Empty;
            this.TeamViewerInstallationPath = string.Empty;
            this.TightVNCInstallationPath = string.Empty;
            this.UltraVNCInstallationPath = string.Empty;
            this.VMRCInstallationPath = string.Empty;
            this.VMwareInfrastructureInstallationPath = string.Empty;
            this.VMwarePlayerInstallationPath = string.Empty;
            this.VMwareWorkstationInstallationPath = string.Empty;
            this.VNCInstallationPath = string.Empty;
            this.VNCPlusInstallationPath = string.Empty;
            this.VirtualBoxInstallationPath = string.Empty;
            this.VirtualPCInstallationPath = string.Empty;
            this.WinSCPInstallationPath = string.Empty;
            this.WindowsVirtualPCInstallationPath = string.Empty;
            this.XLaunchInstallationPath = string.Empty;
            this.XenCenterInstallationPath = string.Empty;
        }

        /// <summary>
        /// Adds an entry for a new add-on or replaces Data on the existing one, found through
        /// FindGlobalAddOnSettings so an ID is never added twice by this method; it returns true on
        /// both paths.
        /// </summary>
        public bool SaveGlobalAddOnSettings(Guid addOnId, string data)
        {
            var settings = this.FindGlobalAddOnSettings(addOnId);

            if (settings == null)
            {
                settings = new OptionGlobalAddOnSettings(addOnId, data);
                this.addOnGlobalSettings.Add(settings);

                return true;
            }

            settings.Data = data;

            return true;
        }

        /// <summary>
        /// Omits the add-on settings element when there are none.
        /// </summary>
        public bool ShouldSerializeAddOnGlobalSettings()
        {
            return !this.AddOnGlobalSettings.IsNullOrEmpty();
        }

        public bool ShouldSerializeCopyOptionParameters()
        {
            // Written only when CopyOptionParameters is non-null and IsEmpty is false. Trace: null
            // gives null != false, which is true, negated to false; IsEmpty true gives true,
            // negated to false; IsEmpty false gives false, negated to true.
            return !(this.CopyOptionParameters?.IsEmpty != false);
        }

        public bool ShouldSerializeCustomInstallationPathArray()
        {
            // Goes through the array getter, which returns the list as it is, without the path
            // filter the setter applies.
            return !this.CustomInstallationPathArray.IsNullOrEmpty();
        }

        public bool ShouldSerializeDisableAnalytics()
        {
            // Always false, so a DisableAnalytics property is never written, whatever its value.
            return false;
        }

        public bool ShouldSerializeDuplicateEntryReportConfiguration()
        {
            // Reads IsEmpty with no null check on the configuration object.
            return !this.DuplicateEntryReportConfiguration.IsEmpty;
        }

        public bool ShouldSerializeExcludedTypes()
        {
            return !this.ExcludedTypes.IsNullOrEmpty<string>();
        }

        public bool ShouldSerializeExecutableOverrideArray()
        {
            return !this.ExecutableOverrideArray.IsNullOrEmpty();
        }

        public bool ShouldSerializeFilterArray()
        {
            // Tests the filtered array, so a Filters list holding only blank entries is not
            // written.
            return !this.FilterArray.IsNullOrEmpty();
        }

        public bool ShouldSerializeLogMessageFiltersArray()
        {
            return !this.LogMessageFiltersArray.IsNullOrEmpty();
        }

        public bool ShouldSerializeLogOnCloseCommentsFiltersArray()
        {
            return !this.LogOnCloseCommentsFiltersArray.IsNullOrEmpty();
        }

        public bool ShouldSerializeLogOnOpenCommentsFiltersArray()
        {
            return !this.LogOnOpenCommentsFiltersArray.IsNullOrEmpty();
        }

        public bool ShouldSerializeQuickConnectArray()
        {
            return !this.QuickConnectArray.IsNullOrEmpty();
        }

        public bool ShouldSerializeReportsArray()
        {
            // Counts the list directly; null reports cannot be in it through the shown setter's
            // AddRange of a non-null array, though null elements inside that array would count.
            return this.reports.Count > 0;
        }

        public bool ShouldSerializeSavedLogFilterArray()
        {
            // Null entries are removed by the getter before the emptiness test, so a list of only
            // nulls is not written.
            return !this.SavedLogFilterArray.IsNullOrEmpty();
        }

        public bool ShouldSerializeSelectedNewEntryNode()
        {
            // Connection, the value the constructor assigns, is left out; any other node type is
            // written.
            return this.SelectedNewEntryNode != ItemTypeEnum.Connection;
        }

        public bool ShouldSerializeShortcutDefinitions()
        {
            // Checks the backing list directly instead of the copied array.
            return !this.shortcutDefinitions.IsNullOrEmpty();
        }

        public bool ShouldSerializeToken()
        {
            return RegistrationManager.LicenseDatasourceID != Guid.Empty && !string.IsNullOrEmpty(this.Token);
        }

        public bool ShouldSerializeTwoFactorDuo()
        {
            // Always false: the plain Duo value is never written, and EncryptedTwoFactorDuo
            // carries it instead.
            return false;
        }

        public bool ShouldSerializeTwoFactorGoogleAuthenticator()
        {
            // Always false, for the same reason as the Duo value;
            // EncryptedTwoFactorGoogleAuthenticator carries it.
            return false;
        }

        public bool ShouldSerializeTwoFactorYubiKey()
        {
            // Always false; EncryptedTwoFactorYubiKey carries the YubiKey value.
            return false;
        }

        public bool ShouldSerializeUILayoutOption()
        {
            // Leaves out a UI layout that IsDefault reports as unchanged.
            return !this.UILayoutOption.IsDefault();
        }

        public bool ShouldSerializeUserTemplatesArray()
        {
            return !this.UserTemplatesArray.IsNullOrEmpty();
        }

        /// <summary>
        /// Assigns the Mac-side defaults, each matching its property's [DefaultValue], and runs
        /// once from the constructor.
        /// </summary>
        private void Initialize()
        {
            // Colours are set first through SetDefaultSSHTerminalColor, so the 22 colour
            // properties start at their attribute values.
            this.SetDefaultSSHTerminalColor();
            this.NavigationTabLocation = DataSourceLocation.Display;
            this.NavigationToggleLocation = NavigationToggleLocation.Session;
            this.AllowTabArrangement = true;
            this.AllowSpotlightIndexing = true;
            this.AllowTabUndocking = true;
            DisableRibbonMac = false;
            this.ShowTabsOnUndockedWindows = true;
            this.EnableSystemShortcutsMonitoring = false;
            this.DashboardOverviewSecureNoteWidth = 320;
            this.AutoFocusTabContentOnSelect = true;
            this.AvoidCroppingTabsTitle = true;
            this.ARDEnableProcessorSpecificOptimizations = true;
            this.ARDRenderingEngine = RenderingEngine.NativeViews;
            this.RDPRenderingEngine = RenderingEngine.NativeViews;
            this.VNCRenderingEngine = RenderingEngine.NativeViews;
            this.ServicesSearchTimeout = 1000;
            this.KeyboardType = KeyboardType.BuiltIn;
            this.LocalTerminalShell = "/bin/zsh -i";
            // This exact two-entry array is what ShouldSerializeLocalTerminalEnv recognises as the
            // default, so changing either name or value here also changes what counts as default
            // there.
            this.LocalTerminalEnv = new EnvironmentVariable[]{
                new EnvironmentVariable { Name = "TERM", Value = "xterm-256color"},
                new EnvironmentVariable { Name = "SHELL", Value = "/bin/zsh"}
            };
            this.MainWindowCloseButtonBehavior = MainWindowCloseButtonBehavior.Quit;
            this.TerminalApplication = TerminalApplication.WindowsTerminal;
            this.TerminalCopyMode = TerminalCopyMode.FormattedText;
            this.TabMaxWidth = 280;
            this.RDPOptimizeForRetinaDisplays = DefaultBoolean.Unset;
            this.RDPAutoScaleWithScreen = true;
            this.RDPDesktopScalingLevel = 100;
            this.UseDefaultIgnoredKeyCombinations = true;
            this.UseLegacyWebViewEngine = DefaultBoolean.Unset;
            this.SessionLoggingSSHVerboseLevel = 2;
            // Goes through the Theme setter, which stores CommonUITheme.System.
            this.Theme = MacUITheme.System;
            // 42 is also the value the ShouldSerialize method for this key code skips; the
            // quick-find code below starts at 50.
            this.ShowAllWindowsHotkeyKeyCode = 42;
            // Both hotkeys start with the same Alternate plus Command modifier mask.
            this.ShowAllWindowsHotkeyModifiers = NSEventModifierMask.AlternateKeyMask | NSEventModifierMask.CommandKeyMask;
            this.ShowHeaderTreeView = false;
            this.ShowQuickFindWindowHotkeyKeyCode = 50;
            this.ShowQuickFindWindowHotkeyModifiers = NSEventModifierMask.AlternateKeyMask | NSEventModifierMask.CommandKeyMask;
            LocalLogRecord = LocalLogRecordType.Active;
        }

        /// <summary>
        /// Rebuilds sessionTools, dropping tools with no ID and visible tools whose default
        /// visibility is Hide.
        /// </summary>
        private void CleanDefaultSessionToolVisibility()
        {
            // Takes a snapshot before clearing so the loop walks the old entries while the list is
            // rebuilt.
            var toolsToClean = this.sessionTools.ToArray();
            this.sessionTools.Clear();

            foreach (OptionSessionTool tool in toolsToClean)
            {
                // Tools with a null or empty ID are dropped outright.
                if (string.IsNullOrEmpty(tool.ID))
                {
                    continue;
                }

                // Hidden tools skip the lookup and get Undefined, so they are always kept. Visible
                // tools are kept unless SessionToolManager reports Hide for their ID. Example: a
                // visible tool whose default is Hide is removed, while the same tool with Visible
                // false is kept.
                var defaultVisibility = tool.Visible ? SessionToolManager.GetDefaultVisibility(tool.ID) : OptionGlobalSessionToolVisibility.Undefined;

                if (defaultVisibility != OptionGlobalSessionToolVisibility.Hide)
                {
                    this.sessionTools.Add(tool);
                }
            }
        }

        /// <summary>
        /// Replaces the template list with migrated copies and saves options right away when
        /// migration changed anything.
        /// </summary>
        private void MigrateAndAssignTemplates(Connection[] value)
        {
            // The list is cleared before migration, so if MigrateLocalTemplates throws, the
            // templates are left empty.
            this.templates.Clear();
            bool needSave;
            this.templates.AddRange(this.MigrateLocalTemplates(value, out needSave));
            if (needSave)
            {
                // Saves through OptionManager immediately so the migrated form of the templates is
                // stored; when nothing was migrated, no save happens.
                OptionManager.SaveOptions(false);
            }
        }

        /// <summary>
        /// Marks each template as local and replaces it with its migrated form when MigrateTemplate
        /// returns one.
        /// </summary>
        private Connection[] MigrateLocalTemplates(Connection[] value, out bool needSave)
        {
            needSave = false;
            // A null or empty input is returned unchanged with needSave false.
            if (value.IsNullOrEmpty())
            {
                return value;
            }
            var result = new List<Connection>();
            needSave = false;
            foreach (var connection in value)
            {
                // Sets LocalTemplate on the caller's own connection objects before migrating, so
                // the input array is changed too.
                connection.LocalTemplate = true;
                var migrated = MigrateSubConnectionsAction.MigrateTemplate(null, connection);
                // A null result from MigrateTemplate means the original connection is kept as it
                // is.
                result.Add(migrated ?? connection);
                // needSave turns true once any template is migrated and stays true. Example: three
                // templates with one migrated give needSave true.
                needSave |= migrated != null;
            }
            return result.ToArray();
        }

        [DefaultValue(false)]
        public bool AlwaysEmbedAssetsInHtml { get; set; }

        [DefaultValue(false)]
        public bool DisableDnsCachingForAuthentication { get; set; }

        [NoUIOption]
        [DefaultValue(false)]
        public bool EnableAutomaticRegionCoalescingForFreeRDP { get; set; }

        [NoUIOption]
        [DefaultValue(false)]
        public bool InspectableWebViews { get; set; }

        [NoUIOption]
        [DefaultValue(false)]
        public bool ShowPAMDashboardToolMenu { get; set; }

        [NoUIOption]
        [DefaultValue(false)]
        public bool ShowRootDashboardSaveAs { get; set; }

        /// <summary>
        /// No [DefaultValue], so this is written on every save.
        /// </summary>
        [NoUIOption]
        public bool StartBringToFront { get; set; }

        /// <summary>
        /// Persisted form of TwoFactorDuo. The value gets an inner encryption with Key() and, when
        /// ApplicationPasswordEncrypt is on and a master key exists, an outer one with that key.
        /// </summary>
        [DefaultValue("")]
        public string EncryptedTwoFactorDuo
        {
            get
            {
                // When application-password encryption is on but no ApplicationPassword is loaded,
                // the value cannot be produced, so the text held in EncryptedTwoFactorDuoPlain, as
                // last loaded, is returned and round-trips unchanged.
                if (this.ApplicationPasswordEncrypt && this.ApplicationPassword == null)
                {
                    return this.EncryptedTwoFactorDuoPlain;
                }

                string value;
                try
                {
                    // The inner layer always uses Key() and the same 10_000 argument as the
                    // matching decrypt call; changing either on one side alone leaves stored
                    // values unreadable.
                    value = Managed.EncryptWithPasswordAsBase64String(this.TwoFactorDuo, Key(), 10_000, null);

                    // The outer layer uses the master key bytes read as UTF-8 text as the
                    // password, and applies only when both conditions hold; otherwise only the
                    // inner layer is saved.
                    if (this.ApplicationPasswordEncrypt && UnsafeAdvancedEncryptionManager.Masterkey != null)
                    {
                        value = Managed.EncryptWithPasswordAsBase64String(value, System.Text.Encoding.UTF8.GetString(UnsafeAdvancedEncryptionManager.Masterkey), 10_000, null);
                    }
                }
                catch (DaldevelCryptoException ex)
                {
                    // On a crypto failure the debug log gets the exception and the last loaded
                    // text is returned, so a save does not lose the stored value.
                    LogManager.LogDebug(ex);
                    return this.EncryptedTwoFactorDuoPlain;
                }

                return value;
            }
            set
            {
                // Null or "" is ignored, so a missing element leaves TwoFactorDuo as constructed.
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                // Still locked: the encrypted text is kept as-is in the Plain holder, and
                // TwoFactorDuo is not touched.
                if (this.ApplicationPasswordEncrypt && this.ApplicationPassword == null)
                {
                    this.EncryptedTwoFactorDuoPlain = value;
                    return;
                }

                string valueDecrypt = value;
                try
                {
                    // Decryption mirrors the getter in reverse: the outer master-key layer comes
                    // off first, then the inner Key() layer below.
                    if (this.ApplicationPasswordEncrypt && UnsafeAdvancedEncryptionManager.Masterkey != null)
                    {
                        valueDecrypt = Managed.DecryptWithPasswordAsUtf8String(value, System.Text.Encoding.UTF8.GetString(UnsafeAdvancedEncryptionManager.Masterkey), 10_000, null);
                    }

                    valueDecrypt = Managed.DecryptWithPasswordAsUtf8String(valueDecrypt, Key(), 10_000, null);
                }
                catch (DaldevelCryptoException ex)
                {
                    LogManager.LogDebug(ex);
                    // If either layer fails, the raw input is kept in the Plain holder, and the
                    // getter later returns it, so an unreadable value is written back unchanged.
                    this.EncryptedTwoFactorDuoPlain = value;
                    return;
                }

                // Only a fully decrypted value reaches TwoFactorDuo.
                this.TwoFactorDuo = valueDecrypt;
            }
        }

        /// <summary>
        /// Holds the still-encrypted Duo text while it cannot be decrypted; XmlIgnore keeps it out
        /// of the file, since EncryptedTwoFactorDuo writes it.
        /// </summary>
        [XmlIgnore]
        public string EncryptedTwoFactorDuoPlain { get; set; }

        /// <summary>
        /// Persisted form of TwoFactorGoogleAuthenticator, using the same two-layer scheme as
        /// EncryptedTwoFactorDuo with its own Plain holder.
        /// </summary>
        [DefaultValue("")]
        public string EncryptedTwoFactorGoogleAuthenticator
        {
            get
            {
                // Locked state returns the held encrypted text instead of encrypting an empty or
                // stale plain value.
                if (this.ApplicationPasswordEncrypt && this.ApplicationPassword == null)
                {
                    return this.EncryptedTwoFactorGoogleAuthenticatorPlain;
                }

                string value;
                try
                {
                    // Inner layer with Key(); it must stay paired with the decrypt call in the
                    // setter below.
                    value = Managed.EncryptWithPasswordAsBase64String(this.TwoFactorGoogleAuthenticator, Key(), 10_000, null);

                    if (this.ApplicationPasswordEncrypt && UnsafeAdvancedEncryptionManager.Masterkey != null)
                    {
                        // Outer master-key layer, added only when encryption is on and
                        // UnsafeAdvancedEncryptionManager has a master key.
                        value = Managed.EncryptWithPasswordAsBase64String(value, System.Text.Encoding.UTF8.GetString(UnsafeAdvancedEncryptionManager.Masterkey), 10_000, null);
                    }
                }
                catch (DaldevelCryptoException ex)
                {
                    // A failure falls back to the held text after logging at debug level.
                    LogManager.LogDebug(ex);
                    return this.EncryptedTwoFactorGoogleAuthenticatorPlain;
                }

                return value;
            }
            set
            {
                // An empty value leaves TwoFactorGoogleAuthenticator unchanged.
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                // While locked, the text is only parked; decryption waits until the getter or
                // setter runs again with a password loaded.
                if (this.ApplicationPasswordEncrypt && this.ApplicationPassword == null)
                {
                    this.EncryptedTwoFactorGoogleAuthenticatorPlain = value;
                    return;
                }

                string valueDecrypt = value;
                try
                {
                    if (this.ApplicationPasswordEncrypt && UnsafeAdvancedEncryptionManager.Masterkey != null)
                    {
                        // The outer layer is removed first, the reverse of the getter's order.
                        valueDecrypt = Managed.DecryptWithPasswordAsUtf8String(value, System.Text.Encoding.UTF8.GetString(UnsafeAdvancedEncryptionManager.Masterkey), 10_000, null);
                    }

                    valueDecrypt = Managed.DecryptWithPasswordAsUtf8String(valueDecrypt, Key(), 10_000, null);
                }
                catch (DaldevelCryptoException ex)
                {
                    LogManager.LogDebug(ex);
                    // Undecryptable input is parked unchanged in the Plain holder.
                    this.EncryptedTwoFactorGoogleAuthenticatorPlain = value;
                    return;
                }

                this.TwoFactorGoogleAuthenticator = valueDecrypt;
            }
        }

        /// <summary>
        /// XmlIgnore holder for Google Authenticator text that could not be decrypted yet.
        /// </summary>
        [XmlIgnore]
        public string EncryptedTwoFactorGoogleAuthenticatorPlain { get; set; }

        /// <summary>
        /// Persisted form of TwoFactorYubiKey, with the same layering, locked-state pass-through
        /// and failure fallback as the other two Encrypted properties.
        /// </summary>
        [DefaultValue("")]
        public string EncryptedTwoFactorYubiKey
        {
            get
            {
                // Without a loaded ApplicationPassword under encryption, the parked encrypted text
                // is returned as-is.
                if (this.ApplicationPasswordEncrypt && this.ApplicationPassword == null)
                {
                    return this.EncryptedTwoFactorYubiKeyPlain;
                }

                string value;
                try
                {
                    // The inner Key() layer is always applied.
                    value = Managed.EncryptWithPasswordAsBase64String(this.TwoFactorYubiKey, Key(), 10_000, null);

                    if (this.ApplicationPasswordEncrypt && UnsafeAdvancedEncryptionManager.Masterkey != null)
                    {
                        // The outer layer is skipped when the master key is null, so the saved
                        // text then has only the inner layer.
                        value = Managed.EncryptWithPasswordAsBase64String(value, System.Text.Encoding.UTF8.GetString(UnsafeAdvancedEncryptionManager.Masterkey), 10_000, null);
                    }
                }
                catch (DaldevelCryptoException ex)
                {
                    // A crypto failure logs at debug level and returns the parked text.
                    LogManager.LogDebug(ex);
                    return this.EncryptedTwoFactorYubiKeyPlain;
                }

                return value;
            }
            set
            {
                // Null or "" does nothing.
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                // Locked: park the text and stop.
                if (this.ApplicationPasswordEncrypt && this.ApplicationPassword == null)
                {
                    this.EncryptedTwoFactorYubiKeyPlain = value;
                    return;
                }

                string valueDecrypt = value;
                try
                {
                    // The master-key layer comes off only under the same condition the getter used
                    // to add it; if the condition differs between save and load, decryption fails
                    // and the text is parked.
                    if (this.ApplicationPasswordEncrypt && UnsafeAdvancedEncryptionManager.Masterkey != null)
                    {
                        valueDecrypt = Managed.DecryptWithPasswordAsUtf8String(value, System.Text.Encoding.UTF8.GetString(UnsafeAdvancedEncryptionManager.Masterkey), 10_000, null);
                    }

                    valueDecrypt = Managed.DecryptWithPasswordAsUtf8String(valueDecrypt, Key(), 10_000, null);
                }
                catch (DaldevelCryptoException ex)
                {
                    // On failure the raw text is parked for the getter to return.
                    LogManager.LogDebug(ex);
                    this.EncryptedTwoFactorYubiKeyPlain = value;
                    return;
                }
                // Stores the plain YubiKey value only after both layers come off.
                this.TwoFactorYubiKey = valueDecrypt;
            }
        }

        /// <summary>
        /// XmlIgnore holder for YubiKey text awaiting decryption.
        /// </summary>
        [XmlIgnore]
        public string EncryptedTwoFactorYubiKeyPlain { get; set; }

    }
}
