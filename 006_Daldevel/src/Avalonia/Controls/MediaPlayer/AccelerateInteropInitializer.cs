/*
 * Runs once when the module loads and registers a factory that builds an XpfMediaPlayer with
 * AccelerateMediaPlayerRegistry, before other code in the module runs.
 */
using System.Runtime.CompilerServices;
using Avalonia.Controls.MediaPlayer.Abstractions;

namespace Avalonia.Controls.MediaPlayer;

internal static class AccelerateInteropInitializer
{
    [ModuleInitializer]
    public static void Initialize()
    {
        AccelerateMediaPlayerRegistry.RegisterFactory(static () => new XpfMediaPlayer());
    }
}
