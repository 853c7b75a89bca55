/*
 * Builds a plain-text list of keyboard shortcuts from ShortcutManager.Shortcuts, one line per
 * shortcut in the form Title: keys. FormatShortcutKeys turns each shortcut's AppKit modifier mask
 * and key equivalent into a string. GenerateHelp then drops any shortcut whose key text comes back
 * empty.
 */
using System.Text;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class ShortcutService : IShortcutService
    {
        public string ServiceName
        {
            get { return "ShortcutService"; }
        }

        public string GenerateHelp()
        {
            var help = new StringBuilder();
            var shortcuts = ShortcutManager.Shortcuts;

            foreach ( var shortcut in shortcuts )
            {
                var keys = FormatShortcutKeys( shortcut );

                // Shortcuts with no KeyEquivalent yield an empty string and are left out; if none
                // remain, the result is an empty string.
                if ( !string.IsNullOrEmpty( keys ) )
                {
                    help.AppendLine( $"{shortcut.Title}: {keys}" );
                }
            }

            return help.ToString();
        }

        private static string FormatShortcutKeys( ShortcutManager.Shortcut shortcut )
        {
            if ( string.IsNullOrEmpty( shortcut.KeyEquivalent ) )
                return string.Empty;

            var builder = new StringBuilder();

            // Modifiers are written in the fixed order Ctrl, Alt, Shift, Cmd, whatever the mask's
            // bit order. For example, Control and Shift with key s give Ctrl+Shift+S.
            if ( shortcut.ModifierMask.HasFlag( AppKit.NSEventModifierMask.ControlKeyMask ) )
            {
                builder.Append( "Ctrl+" );
            }

            if ( shortcut.ModifierMask.HasFlag( AppKit.NSEventModifierMask.AlternateKeyMask ) )
            {
                builder.Append( "Alt+" );
            }

            if ( shortcut.ModifierMask.HasFlag( AppKit.NSEventModifierMask.ShiftKeyMask ) )
            {
                builder.Append( "Shift+" );
            }

            if ( shortcut.ModifierMask.HasFlag( AppKit.NSEventModifierMask.CommandKeyMask ) )
            {
                builder.Append( "Cmd+" );
            }

            builder.Append( shortcut.KeyEquivalent.ToUpperInvariant() );

            return builder.ToString();
        }
    }
}
