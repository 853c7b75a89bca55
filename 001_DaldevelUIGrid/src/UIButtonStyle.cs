using AppKit;

namespace Daldevel.UIGrid;

#pragma warning disable CA1416

/// <summary>
/// Appearance choice for a button; Rect is the standard look.
/// </summary>
public enum UIButtonStyle
{
    /// <summary>
    ///     Standard macOS button
    /// </summary>
    Rect,

    /// <summary>
    ///     Legacy macOS appearance button
    /// </summary>
    RoundRect
}
