using System.Diagnostics;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens an entry's session in an outside application: each connector builds that program's command line.
    /// </summary>
    public abstract class BaseSessionAddOnOptionalConnector
    {
        /// <summary>
        /// Starts the session; a connector that only needs its settings starts it from them alone.
        /// </summary>
        public virtual ExternalConnectionAddOnResult ConnectExternal(string parameters, Connection session)
        {
            var process = ConnectExternal(parameters);

            return process == null ? null : new ExternalConnectionAddOnResult(process);
        }

        public virtual Process ConnectExternal(string parameters)
        {
            return null;
        }

        public abstract ISessionEditorUserControl CreateEditor();

        /// <summary>
        /// The sessions of this application that are open; none is followed unless the connector finds them.
        /// </summary>
        public virtual Process[] GetOpenedConnections(Process[] processesCached)
        {
            return new Process[0];
        }

        public static ExternalConnectionAddOnResult Start(string fileName, string arguments)
        {
            return new ExternalConnectionAddOnResult(Process.Start(fileName, arguments));
        }
    }
}
