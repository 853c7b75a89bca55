/*
 * Exposes session tool connection types through ISessionToolTypeService by forwarding each call to
 * static SessionToolTypeManager members, and holds no state itself. Descriptors is implemented
 * explicitly twice: once typed for the generic base interface and once as
 * IConnectionTypeDescriptor for the non-generic one. Both return the manager's Descriptors.
 * Because both are explicit, Descriptors can be read only through one of those interface types,
 * not on a variable of this class.
 */
using System;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class SessionToolConnectionTypeService : ISessionToolTypeService
    {
        public String ServiceName
        {
            get { return "SessionToolConnectionTypeService"; }
        }

        #region IBaseConnectionTypeService<SessionToolConnectionType,SessionToolConnectionTypeDescriptor> Members

        SessionToolConnectionTypeDescriptor[] IBaseConnectionTypeService<SessionToolConnectionType, SessionToolConnectionTypeDescriptor>.Descriptors
        {
            get { return SessionToolTypeManager.Descriptors; }
        }

        IConnectionTypeDescriptor[] IBaseConnectionTypeService.Descriptors
        {
            // The typed array is returned as IConnectionTypeDescriptor[] through array covariance,
            // so no copy is made. Storing a descriptor of another type into the result throws
            // ArrayTypeMismatchException.
            get { return SessionToolTypeManager.Descriptors; }
        }

        public bool CanExecute(ConnectionEngine engine, SessionToolConnectionType sessionToolConnectionType)
        {
            return SessionToolTypeManager.CanExecute(engine, sessionToolConnectionType);
        }

        /// <summary>
        /// The sub type is passed through as a plain string; how a null or unknown sub type is
        /// matched is up to the manager.
        /// </summary>
        public SessionToolConnectionTypeDescriptor Find(ConnectionEngine engine, SessionToolConnectionType sessionToolType, string toolSubType)
        {
            return SessionToolTypeManager.Find(engine, sessionToolType, toolSubType);
        }

        public RemoteDesktopManager.MacroScriptToolVisibility GetDefaultVisibility(ConnectionEngine engine, Connection sessionToolConnection)
        {
            return SessionToolTypeManager.GetDefaultVisibility(engine, sessionToolConnection);
        }

        public QuickScriptMessage GetQuickScriptMessage(ConnectionEngine engine, Connection connection)
        {
            return SessionToolTypeManager.GetQuickScriptMessage(engine, connection);
        }

        public bool IsPowerShellScript(Connection connection)
        {
            return SessionToolTypeManager.IsPowerShellScript(connection);
        }

        #endregion

        public string GetTypeID(SessionToolConnectionType connectionType, string connectionSubType)
        {
            return SessionToolTypeManager.GetTypeID(connectionType, connectionSubType);
        }

        public bool IsQuickScriptSupported(ConnectionEngine engine, Connection connection)
        {
            return SessionToolTypeManager.IsQuickScriptSupported(engine, connection);
        }
    }
}
