using System;

namespace Daldevel.RemoteDesktopManager.Controls
{
    /// <summary>
    /// Shows that the app is busy while it is held; without a window there is no cursor to change.
    /// </summary>
    public sealed class WaitCursor : IDisposable
    {
        public void Dispose()
        {
        }
    }
}
