using AppKit;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.Tests
{
    [Collection("App state")]
    public class ShortcutTests : DataFolderTests
    {
        private readonly Dictionary<string, NSMenuItem> menu = new();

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
            OptionManager.Options.ApplicationShortcuts = new[]
            {
                new ApplicationShortcut { Name = "test.newEntry", Mode = ApplicationShortcutMode.Custom, KeyEquivalent = "e", ModifierMask = (uint)(NSEventModifierMask.ShiftKeyMask | NSEventModifierMask.CommandKeyMask) },
                new ApplicationShortcut { Name = "test.lock", Mode = ApplicationShortcutMode.Disabled },
            };

            ShortcutManager.ApplyPreferences();

            Assert.Equal(("e", NSEventModifierMask.ShiftKeyMask | NSEventModifierMask.CommandKeyMask), (newEntry.KeyEquivalent, newEntry.KeyEquivalentModifierMask));
            Assert.Equal("", lockItem.KeyEquivalent);
            Assert.Contains("New Entry: Shift+Cmd+E", new ShortcutService().GenerateHelp());

            // A custom shortcut without a key is saved as turned off; the defaults come back on restore.
            ShortcutManager.Shortcuts.First(s => s.Name == "test.newEntry").KeyEquivalent = "";
            ShortcutManager.SaveShortcuts();
            Assert.Contains(OptionManager.Options.ApplicationShortcuts, s => s.Name == "test.newEntry" && s.Mode == ApplicationShortcutMode.Disabled);
            ShortcutManager.RestoreDefaultShortcuts();
            Assert.Equal("n", ShortcutManager.Shortcuts.First(s => s.Name == "test.newEntry").KeyEquivalent);
        }

        [Fact]
        public void AnIgnoredKeyCombinationFiltersTheEventOfItsShortcut()
        {
            Item("test.find", "Find", "f");
            OptionManager.Options.UseDefaultIgnoredKeyCombinations = false;
            OptionManager.Options.IgnoredKeyCombinations = new[] { new IgnoredKeyCombination("test.find"), new IgnoredKeyCombination(48, (ulong)NSEventModifierMask.ControlKeyMask) };
            ShortcutManager.ApplyPreferences();

            Assert.True(ShortcutManager.IsFilteredEvent(new NSEvent { CharactersIgnoringModifiers = "f", ModifierFlags = NSEventModifierMask.CommandKeyMask }));
            Assert.True(ShortcutManager.IsFilteredEvent(new NSEvent { KeyCode = 48, ModifierFlags = NSEventModifierMask.ControlKeyMask | NSEventModifierMask.AlphaShiftKeyMask }));
            Assert.False(ShortcutManager.IsFilteredEvent(new NSEvent { CharactersIgnoringModifiers = "f", ModifierFlags = NSEventModifierMask.ShiftKeyMask | NSEventModifierMask.CommandKeyMask }));
            Assert.False(ShortcutManager.AddShortcut("test.find", new NSMenuItem("Find again"), "", n => null));
        }
    }
}
