/*
 * Gives the clipboard service a fixed name, returned by its ServiceName property.
 */
namespace Daldevel.RemoteDesktopManager.Services
{
    public class ClipboardService : IClipboardService
    {
        public string ServiceName => "ClipboardService";
    }
}
