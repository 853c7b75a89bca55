/*
 * Tests ShortcutManager on menu items that the Item helper builds and registers with a lookup by
 * name. Each test writes preferences into OptionManager.Options, calls ApplyPreferences, then
 * checks the menu items, key-event filtering or global hotkeys. Hotkey presses go through
 * Stubs.Carbon.PressHotKey. The hotkey options are turned back off and re-registered in a finally
 * block.
 */
using AppKit;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.Tests
{
    [Collection("App state")]
    public class ShortcutTests : DataFolderTests
    {
        /// <summary>
        /// Maps each shortcut name to its menu item for the lookup callback passed to AddShortcut.
        /// Unknown names give null.
        /// </summary>
        private readonly Dictionary<string, NSMenuItem> menu = new();

        /// <summary>
        /// Registers the item under the path "File/" + title, with Command as its modifier. The key
        /// given here is the default that RestoreDefaultShortcuts brings back.
        /// </summary>
        private NSMenuItem Item(string name, string title, string key)
        {
            var item = new NSMenuItem(title, key) { KeyEquivalentModifierMask = NSEventModifierMask.CommandKeyMask };
            menu[name] = item;
            ShortcutManager.AddShortcut(name, item, "File/" + title, n => menu.GetValueOrDefault(n));
            return item;
        }

        [Fact]
        public void TheUsersShortcutIsAppliedToTheMenuAndSaved()
        {
            var newEntry = Item("test.newEntry", "New Entry", "n");
            var lockItem = Item("test.lock", "Lock", "l");
            // A Custom shortcut replaces both the key and the modifiers. A Disabled one clears the
            // key.
            OptionManager.Options.ApplicationShortcuts = new[]
            {
                new ApplicationShortcut { Name = "test.newEntry", Mode = ApplicationShortcutMode.Custom, KeyEquivalent = "e", ModifierMask = (uint)(NSEventModifierMask.ShiftKeyMask | NSEventModifierMask.CommandKeyMask) },
                new ApplicationShortcut { Name = "test.lock", Mode = ApplicationShortcutMode.Disabled },
            };

            ShortcutManager.ApplyPreferences();

            Assert.Equal(("e", NSEventModifierMask.ShiftKeyMask | NSEventModifierMask.CommandKeyMask), (newEntry.KeyEquivalent, newEntry.KeyEquivalentModifierMask));
            // Disabling leaves an empty key equivalent on the menu item.
            Assert.Equal("", lockItem.KeyEquivalent);
            // The help text writes modifiers as "Shift+Cmd" and the key in upper case.
            Assert.Contains("New Entry: Shift+Cmd+E", new ShortcutService().GenerateHelp());

            // A custom shortcut without a key is saved as turned off; the defaults come back on restore.
            ShortcutManager.Shortcuts.First(s => s.Name == "test.newEntry").KeyEquivalent = "";
            ShortcutManager.SaveShortcuts();
            // The custom mode with an empty key is stored as Disabled.
            Assert.Contains(OptionManager.Options.ApplicationShortcuts, s => s.Name == "test.newEntry" && s.Mode == ApplicationShortcutMode.Disabled);
            ShortcutManager.RestoreDefaultShortcuts();
            // Restoring brings back the key that Item registered.
            Assert.Equal("n", ShortcutManager.Shortcuts.First(s => s.Name == "test.newEntry").KeyEquivalent);
        }

        [Fact]
        public void AnIgnoredKeyCombinationFiltersTheEventOfItsShortcut()
        {
            Item("test.find", "Find", "f");
            // Turning off the default list means only the two combinations below are ignored.
            OptionManager.Options.UseDefaultIgnoredKeyCombinations = false;
            // One combination names a shortcut. The other gives a raw key code with a modifier
            // mask.
            OptionManager.Options.IgnoredKeyCombinations = new[] { new IgnoredKeyCombination("test.find"), new IgnoredKeyCombination(48, (ulong)NSEventModifierMask.ControlKeyMask) };
            ShortcutManager.ApplyPreferences();

            // Cmd+F matches the find shortcut's key and modifiers, so the event is filtered.
            Assert.True(ShortcutManager.IsFilteredEvent(new NSEvent { CharactersIgnoringModifiers = "f", ModifierFlags = NSEventModifierMask.CommandKeyMask }));
            // Caps Lock in the flags does not stop the match on key code and Control.
            Assert.True(ShortcutManager.IsFilteredEvent(new NSEvent { KeyCode = 48, ModifierFlags = NSEventModifierMask.ControlKeyMask | NSEventModifierMask.AlphaShiftKeyMask }));
            // An extra Shift no longer matches the shortcut, so the event passes.
            Assert.False(ShortcutManager.IsFilteredEvent(new NSEvent { CharactersIgnoringModifiers = "f", ModifierFlags = NSEventModifierMask.ShiftKeyMask | NSEventModifierMask.CommandKeyMask }));
            // A second registration under a name that already exists is refused.
            Assert.False(ShortcutManager.AddShortcut("test.find", new NSMenuItem("Find again"), "", n => null));
        }

        [Fact]
        public void AGlobalHotkeyShowsAndHidesTheApplication()
        {
            const uint command = 256, shift = 512, option = 2048;     // Carbon's modifier values
            OptionManager.Options.EnableShowAllWindowsHotkey = true;
            OptionManager.Options.ShowAllWindowsHotkeyKeyCode = 2;
            OptionManager.Options.ShowAllWindowsHotkeyModifiers = NSEventModifierMask.CommandKeyMask | NSEventModifierMask.ShiftKeyMask;
            OptionManager.Options.EnableShowQuickFindWindowsHotkey = true;
            OptionManager.Options.ShowQuickFindWindowHotkeyKeyCode = 3;
            OptionManager.Options.ShowQuickFindWindowHotkeyModifiers = 0;       // no modifier: not registered
            try
            {
                // Registers the hotkeys enabled in the options. A hotkey without a modifier is
                // skipped.
                HotkeyManager.ReinitializeGlobalHotkeys();

                // Status 0 means the press was handled. Each press toggles the application: the
                // first hides it, the second shows it again.
                Assert.Equal(0, Stubs.Carbon.PressHotKey(2, command | shift));
                Assert.True(NSApplication.SharedApplication.Hidden);
                Assert.Equal(0, Stubs.Carbon.PressHotKey(2, command | shift));
                Assert.False(NSApplication.SharedApplication.Hidden);
                // The quick-find key was never registered, so its press returns a nonzero status.
                Assert.Equal(-9874, Stubs.Carbon.PressHotKey(3, 0));

                // Another combination replaces the first.
                OptionManager.Options.ShowAllWindowsHotkeyModifiers = NSEventModifierMask.CommandKeyMask | NSEventModifierMask.AlternateKeyMask;
                // Re-registering drops the old combination: Cmd+Shift no longer answers and
                // Cmd+Option does.
                HotkeyManager.ReinitializeGlobalHotkeys();
                Assert.Equal(-9874, Stubs.Carbon.PressHotKey(2, command | shift));
                Assert.Equal(0, Stubs.Carbon.PressHotKey(2, command | option));
            }
            finally
            {
                // Turns both hotkeys off and re-registers, so no hotkey stays registered for later
                // tests. Activating the application undoes any hide the test left behind.
                OptionManager.Options.EnableShowAllWindowsHotkey = false;
                OptionManager.Options.EnableShowQuickFindWindowsHotkey = false;
                HotkeyManager.ReinitializeGlobalHotkeys();
                NSApplication.SharedApplication.ActivateIgnoringOtherApps(true);
            }
        }
    }
}
