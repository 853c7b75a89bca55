/*
 * Optional-connector session add-on whose only override makes CreateEditor return null, so no
 * session editor control is supplied.
 */
using Daldevel.Drawing;
using Daldevel.RemoteDesktopManager.Business.Legacy;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;

namespace Daldevel.RemoteDesktopManager.Business
{
    public class UnsupportedSessionAddOnConnector : BaseSessionAddOnOptionalConnector
    {
        public override ISessionEditorUserControl CreateEditor()
        {
            return null;
        }
    }
}
