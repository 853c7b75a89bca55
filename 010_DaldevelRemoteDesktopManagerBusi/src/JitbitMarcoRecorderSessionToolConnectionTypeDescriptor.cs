/*
 * Registers the Jitbit macro recorder session tool, passing isSupported false so it is marked
 * unsupported.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class JitbitMarcoRecorderSessionToolConnectionTypeDescriptor : SessionToolConnectionTypeDescriptor
    {
        public JitbitMarcoRecorderSessionToolConnectionTypeDescriptor()
            : base(SessionToolConnectionType.JitbitMacroRecorder, isSupported: false)
        {
        }
    }
}
