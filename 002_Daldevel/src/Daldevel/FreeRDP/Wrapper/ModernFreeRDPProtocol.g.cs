// Generated from the API definition ModernFreeRDPProtocol (the binding generator's output for it is not in the source):
// the app side's proxy of the helper's RDPProxy, as NSConnection.GetRootProxy hands it out. Only the handle constructor: the calls go through ModernFreeRDPClientWrapper.
namespace Daldevel.FreeRDP.Wrapper {
	[global::Foundation.Register ("ModernFreeRDPProtocol", true)]
	public class ModernFreeRDPProtocol : global::Foundation.NSObject {
		[global::ObjCRuntime.Preserve (Conditional=true)]
		protected internal ModernFreeRDPProtocol (global::ObjCRuntime.NativeHandle handle) : base (handle)
		{
			IsDirectBinding = true;
		}
	}
}
