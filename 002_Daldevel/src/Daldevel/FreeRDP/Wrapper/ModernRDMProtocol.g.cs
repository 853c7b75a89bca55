// Generated from the API definition ModernRDMProtocol (the binding generator's output for it is not in the source):
// the helper's proxy of the app's RDMProxy, as NSConnection.GetRootProxy hands it out. Only the handle constructor: the calls go through ModernRDMClientWrapper.
namespace Daldevel.FreeRDP.Wrapper {
	[global::Foundation.Register ("ModernRDMProtocol", true)]
	public class ModernRDMProtocol : global::Foundation.NSObject {
		[global::ObjCRuntime.Preserve (Conditional=true)]
		protected internal ModernRDMProtocol (global::ObjCRuntime.NativeHandle handle) : base (handle)
		{
			IsDirectBinding = true;
		}
	}
}
