/*
 * Tracks named menu shortcuts, lets saved options override or disable each one, and writes the
 * resulting key equivalents back onto menu items. AddShortcut records each item's original key
 * equivalent and modifiers as its defaults. ApplyPreferences merges the saved ApplicationShortcut
 * options into those records and pushes them onto the menu through Shortcut.Apply. ResetShortcuts
 * and RestoreDefaultShortcuts change only the in-memory records, and SaveShortcuts persists them.
 * IsFilteredEvent and GetKeyEquivalent decide whether a key event matches one of the configured
 * ignored key combinations.
 */
using AppKit;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Options;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Daldevel.RemoteDesktopManager.Services
{
	public static class ShortcutManager
	{
		/// <summary>
		/// Only these four modifiers are compared when matching events; any other flag in
		/// ModifierFlags, such as caps lock, is masked off first.
		/// </summary>
		private const NSEventModifierMask DEFAULT_MODIFIER_MASKS = NSEventModifierMask.ShiftKeyMask | NSEventModifierMask.ControlKeyMask | NSEventModifierMask.AlternateKeyMask | NSEventModifierMask.CommandKeyMask;

		/// <summary>
		/// Replacement key equivalents used by ConvertToAdjustedKeyEquivalent on macOS Sonoma or
		/// later; keys not in the table pass through unchanged.
		/// </summary>
		private static readonly Dictionary<string, string> adjustedKeyEquivalents = new Dictionary<string, string>
		{
			["\x1"] = "\uF729",
			["\x4"] = "\uF72B",
			["\xB"] = "\uF72C",
			["\xC"] = "\uF72D",
			["\x1C"] = "\uF702",
			["\x1D"] = "\uF703",
			["\x1E"] = "\uF700",
			["\x1F"] = "\uF701"
		};
		/// <summary>
		/// Names are unique within this list because AddShortcut rejects a name that is already
		/// present.
		/// </summary>
		private static readonly List<Shortcut> shortcuts = new List<Shortcut>();
		private static readonly string[] supportedActions = new string[] { "selectNextTab:", "selectPreviousTab:" };

		public static IEnumerable<Shortcut> Shortcuts => shortcuts;

		/// <summary>
		/// Returns false for an empty name, a null menu item or a duplicate name. If a shortcut
		/// with the same menu title already exists, both it and the new one are flagged
		/// SharingTitle, so every shortcut with a repeated title ends up flagged.
		/// </summary>
		public static bool AddShortcut(string name, NSMenuItem menuItem, string path, Func<string, NSMenuItem> getItem)
		{
			if (string.IsNullOrEmpty(name) || menuItem == null || shortcuts.Any(shortcut => shortcut.Name == name))
			{
				return false;
			}

			var sharingTitle = false;
			var existingShortcut = shortcuts.FirstOrDefault(shortcut => shortcut.Title == menuItem.Title);
			if (existingShortcut != null)
			{
				sharingTitle = true;
				existingShortcut.SharingTitle = true;
			}

			shortcuts.Add(new Shortcut(name, path, menuItem, getItem) { SharingTitle = sharingTitle });
			return true;
		}

		public static void ApplyPreferences()
		{
			foreach (var shortcut in Shortcuts)
			{
				var option = OptionManager.Options.ApplicationShortcuts.FirstOrDefault(s => s.Name == shortcut.Name);
				// With no saved option, the shortcut gets Default mode and its default key and
				// mask. With a saved Disabled option, KeyEquivalent is null, so the default key is
				// kept and only the mode changes.
				shortcut.Mode = option?.Mode ?? ApplicationShortcutMode.Default;
				shortcut.KeyEquivalent = option?.KeyEquivalent ?? shortcut.DefaultKeyEquivalent;
				shortcut.ModifierMask = (NSEventModifierMask?)option?.ModifierMask ?? shortcut.DefaultModifierMask;
				shortcut.Apply();
			}

			// Runs once, after every shortcut has been applied, followed by re-resolving the
			// ignored key combinations.
			UIService.RefreshMainMenu();
			OptionManager.Options.ResolvedIgnoredKeyCombinations.ForEach(keyCombination => keyCombination.ResolveShortcut());
		}

		/// <summary>
		/// Returns false when either connection is missing, when the typing macro contains
		/// $USERNAME$ or $PASSWORD$ and security denies copying that value, or when the credential
		/// connection ID equals the fixed identifier. Credential-type connections pass unless their
		/// credentials have type None; null credentials pass.
		/// </summary>
		public static bool CanExecuteShortcutMacro(ConnectionEngine engine, Connection connection, Connection sessionTool)
		{
			if (connection == null ||
				sessionTool == null)
			{
				return false;
			}

			EngineCurrencyManager.AssertNotNull(ref engine, true);
			if (sessionTool.Events.AfterConnectionTypingMacro != null &&
				sessionTool.Events.AfterConnectionTypingMacro.Contains("$USERNAME$") &&
				!engine.Security.CanCopyUserName(connection))
			{
				return false;
			}

			if (sessionTool.Events.AfterConnectionTypingMacro != null &&
				sessionTool.Events.AfterConnectionTypingMacro.Contains("$PASSWORD$") &&
				!engine.Security.CanCopyPassword(connection))
			{
				return false;
			}

			if (connection.CredentialConnectionID != "56EDBCA3-E76A-457B-8F6A-6B78F3D084CE")
			{
				if (connection.ConnectionType == ConnectionType.Credential)
				{
					var credentials = connection.Credentials;
					if (credentials == null)
					{
						return true;
					}
					return credentials.CredentialType != CredentialResolverConnectionType.None;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Before Catalina, returns CharactersIgnoringModifiers. From Catalina on, uses
		/// GetCharacters(0) but falls back to CharactersIgnoringModifiers when that yields the
		/// single character with code 16.
		/// </summary>
		public static string GetKeyEquivalent(NSEvent theEvent)
		{
			if (theEvent == null)
			{
				return null;
			}
			if (Client.SystemHelper.GetOSXVersion() < Client.SystemHelper.MacOSCatalina)
			{
				return theEvent.CharactersIgnoringModifiers;
			}

			var modifiedCharacters = theEvent.GetCharacters(0);
			if (modifiedCharacters != null && modifiedCharacters.Length == 1 && modifiedCharacters[0] == 16)
			{
				modifiedCharacters = theEvent.CharactersIgnoringModifiers;
			}

			return modifiedCharacters;
		}

		/// <summary>
		/// Matches by key code and modifiers in KeyValues mode, or by key equivalent and modifiers
		/// in Application mode. For example, Command+Shift+K with caps lock on is masked to
		/// Command|Shift and still matches a combination stored with only those two bits.
		/// </summary>
		public static bool IsFilteredEvent(NSEvent theEvent)
		{
			if (theEvent == null)
			{
				return false;
			}

			return OptionManager.Options.ResolvedIgnoredKeyCombinations.Any(keyCombination =>
			{
				if (keyCombination.Mode == IgnoredKeyCombinationMode.KeyValues &&
					theEvent.KeyCode == keyCombination.KeyCode &&
					(uint)(theEvent.ModifierFlags & DEFAULT_MODIFIER_MASKS) == keyCombination.ModifierMask)
				{
					return true;
				}
				if (keyCombination.Mode == IgnoredKeyCombinationMode.Application &&
					!string.IsNullOrEmpty(keyCombination.ShortcutKeyEquivalent) &&
					ShortcutManager.GetKeyEquivalent(theEvent) == keyCombination.ShortcutKeyEquivalent &&
					(uint)(theEvent.ModifierFlags & DEFAULT_MODIFIER_MASKS) == keyCombination.ShortcutModifierMask)
				{
					return true;
				}
				return false;
			});
		}

		public static bool IsSupportedAction(string action)
		{
			return supportedActions.Contains(action);
		}

		/// <summary>
		/// Reloads the records from saved options and discards unsaved edits. It does not call
		/// Apply, so menu items keep their current keys.
		/// </summary>
		public static void ResetShortcuts()
		{
			foreach (var shortcut in Shortcuts)
			{
				var option = OptionManager.Options.ApplicationShortcuts.FirstOrDefault(s => s.Name == shortcut.Name);
				if (option == null)
				{
					shortcut.Mode = ApplicationShortcutMode.Default;
					shortcut.KeyEquivalent = shortcut.DefaultKeyEquivalent;
					shortcut.ModifierMask = shortcut.DefaultModifierMask;
				}
				else
				{
					shortcut.Mode = option.Mode;
					shortcut.KeyEquivalent = option.KeyEquivalent;
					shortcut.ModifierMask = (NSEventModifierMask)option.ModifierMask;
				}
			}
		}

		/// <summary>
		/// Resets the records to the defaults captured at registration; nothing is applied or saved
		/// here.
		/// </summary>
		public static void RestoreDefaultShortcuts()
		{
			foreach (var shortcut in Shortcuts)
			{
				shortcut.Mode = ApplicationShortcutMode.Default;
				shortcut.KeyEquivalent = shortcut.DefaultKeyEquivalent;
				shortcut.ModifierMask = shortcut.DefaultModifierMask;
			}
		}

		public static void SaveShortcuts()
		{
			var applicationShortcuts = new List<ApplicationShortcut>();
			foreach (var shortcut in Shortcuts)
			{
				// A custom shortcut without a key is turned into Disabled on the record itself.
				if (shortcut.Mode == ApplicationShortcutMode.Custom &&
					string.IsNullOrEmpty(shortcut.KeyEquivalent))
				{
					shortcut.Mode = ApplicationShortcutMode.Disabled;
				}

				// Only Custom and Disabled entries are stored; Default shortcuts are omitted, so
				// ApplyPreferences falls back to their defaults.
				switch (shortcut.Mode)
				{
					case ApplicationShortcutMode.Custom:
						applicationShortcuts.Add(new ApplicationShortcut
						{
							Mode = shortcut.Mode,
							Name = shortcut.Name,
							KeyEquivalent = shortcut.KeyEquivalent,
							ModifierMask = (uint)shortcut.ModifierMask
						});
						break;

					case ApplicationShortcutMode.Disabled:
						applicationShortcuts.Add(new ApplicationShortcut
						{
							Mode = shortcut.Mode,
							Name = shortcut.Name
						});
						break;
				}
			}

			// The new array replaces the whole previous list of saved shortcuts.
			OptionManager.Options.ApplicationShortcuts = applicationShortcuts.ToArray();
			OptionManager.SaveOptions();
		}

		public class Shortcut
		{
			/// <summary>
			/// Defaults are captured once from the menu item; Mode starts at its enum default
			/// value.
			/// </summary>
			public Shortcut(string name, string path, NSMenuItem menuItem, Func<string, NSMenuItem> getItem)
			{
				Name = name;
				Path = path;
				Title = menuItem.Title;
				KeyEquivalent = menuItem.KeyEquivalent;
				ModifierMask = menuItem.KeyEquivalentModifierMask;
				DefaultKeyEquivalent = menuItem.KeyEquivalent;
				DefaultModifierMask = menuItem.KeyEquivalentModifierMask;
				GetItem = getItem;
			}

			public string DefaultKeyEquivalent { get; private set; }
			public NSEventModifierMask DefaultModifierMask { get; private set; }
			public string KeyEquivalent { get; set; }
			public ApplicationShortcutMode Mode { get; set; }
			public NSEventModifierMask ModifierMask { get; set; }
			public string Name { get; private set; }
			public string Path { get; private set; }
			public bool SharingTitle { get; set; }
			public string Title { get; set; }
			private Func<string, NSMenuItem> GetItem { get; }

			/// <summary>
			/// Does nothing if the menu item can't be found. Default mode writes the captured
			/// defaults and ignores the editable properties; Disabled clears both the key and the
			/// mask.
			/// </summary>
			public void Apply()
			{
				var menuItem = GetMenuItem();
				if (menuItem == null)
				{
					return;
				}

				switch (Mode)
				{
					case ApplicationShortcutMode.Default:
						menuItem.KeyEquivalent = ConvertToAdjustedKeyEquivalent(DefaultKeyEquivalent);
						menuItem.KeyEquivalentModifierMask = DefaultModifierMask;
						break;

					case ApplicationShortcutMode.Custom:
						menuItem.KeyEquivalent = ConvertToAdjustedKeyEquivalent(KeyEquivalent);
						menuItem.KeyEquivalentModifierMask = ModifierMask;
						break;

					case ApplicationShortcutMode.Disabled:
						menuItem.KeyEquivalent = string.Empty;
						menuItem.KeyEquivalentModifierMask = 0;
						break;
				}
			}

			public NSMenuItem GetMenuItem()
			{
				// The menu item is looked up by Name through the delegate on each call instead of
				// keeping the item passed to the constructor.
				return GetItem(Name);
			}

			private static string ConvertToAdjustedKeyEquivalent(string keyEquivalent)
			{
				// Substitution happens only on Sonoma or later and only for keys listed in
				// adjustedKeyEquivalents.
				if (Client.SystemHelper.GetOSXVersion() >= Client.SystemHelper.MacOSSonoma &&
					adjustedKeyEquivalents.TryGetValue(keyEquivalent, out var adjustedKeyEquivalent))
				{
					return adjustedKeyEquivalent;
				}
				else
				{
					return keyEquivalent;
				}
			}
		}
	}
}
