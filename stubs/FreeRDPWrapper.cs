// Stand-in for the native Objective-C classes ModernRDMClientWrapper and ModernFreeRDPClientWrapper of the maker's
// FreeRDP wrapper framework (engine side), which 002 binds: an object made with a client passes each
// "...ReturnException:" message on to the client without that part (the getters of the connected, height and width
// properties by the property's name) and hands back what the client raised instead of raising it.
using Foundation;
using ObjCRuntime;

namespace Daldevel.FreeRDP.Wrapper.Native
{
	sealed class ClientWrapper : NSObject
	{
		static readonly Dictionary<string, string> getters = new() { ["getConnected"] = "connected", ["getHeight"] = "height", ["getWidth"] = "width" };

		NSObject client;

		[Export("initWithClient:")]
		NSObject InitWithClient(NSObject client)
		{
			this.client = client;
			return this;
		}

		protected internal override object ForwardInvocation(string selector, object[] args)
		{
			var suffix = selector.EndsWith(":returnException:") ? "returnException:" : "ReturnException:";
			if (!selector.EndsWith(suffix))
				return base.ForwardInvocation(selector, args);
			var name = selector[..^suffix.Length];
			try {
				return client.Perform(getters.GetValueOrDefault(name, name), args[..^1]);
			} catch (Exception e) {
				((Reference)args[^1]).Value = NSException.From(e);
				return null;
			}
		}
	}
}
