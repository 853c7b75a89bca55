using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using System.Collections.Generic;

namespace Daldevel.RemoteDesktopManager.Services.Managers
{
    // Copies of QuickConnectManager.cs's members (that file is not in the build yet) that TemplateManager calls:
    // delete them when the whole file comes in.
    public static partial class QuickConnectManager
    {
        public static void AddQuickConnectTemplates(ConnectionEngine engine, List<Connection> templates)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (templates == null)
                return;

            AddQuickConnectTemplate(engine, templates, ConnectionType.Rdp);
            AddQuickConnectTemplate(engine, templates, ConnectionType.ARD);
            AddQuickConnectTemplate(engine, templates, ConnectionType.VNC);
            AddQuickConnectTemplate(engine, templates, ConnectionType.WebBrowser);
            AddQuickConnectTemplate(engine, templates, ConnectionType.SSHShell);
        }

        private static void AddQuickConnectTemplate(ConnectionEngine engine, List<Connection> templates, ConnectionType connectionType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var conn = CreateQuickConnectConnectionInstance(engine, connectionType);
            templates.Add(conn);
        }

        private static Connection CreateQuickConnectConnectionInstance(ConnectionEngine engine, ConnectionType connectionType)
        {
            var conn = ConnectionManager.CreateConnectionDynamicInstance(engine, connectionType, true);
            conn.QuickConnectTemplate = true;
            conn.TemplateName = LocalizationManager.GetEnumText(connectionType);
            return conn;
        }
    }
}
