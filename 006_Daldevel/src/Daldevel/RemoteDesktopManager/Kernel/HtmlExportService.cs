using System.Collections.Generic;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The HTML export as the managers call it: the service registered in the service container.
    /// </summary>
    public static class HtmlExportService
    {
        public static string Export(ConnectionEngine engine, List<Connection> connections, string title, HtmlExportParameters parameters)
        {
            return ServiceContainer.Resolve<IHtmlExportService>().Export(engine, connections, title, parameters);
        }
    }
}
