// Stand-in for macOS's SecurityInterface identity picker (SFChooseIdentityPanel, host), as the app's native helper
// binds it. The picker answers its default button: the first identity it is shown. Only the members that the files call.
using System.Reflection;
using AppKit;
using Foundation;
using ObjCRuntime;

namespace Daldevel.NativeHelper
{
	public class ChooseIdentityPanel : NSObject
	{
		public static ChooseIdentityPanel SharedChooseIdentityPanel { get; } = new ChooseIdentityPanel();

		public string AlternateButtonTitle { get; set; }

		/// <summary>The handle of the identity chosen last.</summary>
		public IntPtr Identity { get; private set; }

		public nint RunModal(NSArray identities, string message)
		{
			var first = identities.ToManagedArray<NSObject>().FirstOrDefault();
			Identity = first?.Handle.Handle ?? IntPtr.Zero;
			return first == null ? 0 : 1;
		}

		/// <summary>Shows the panel as a sheet; when it ends, the delegate's selector receives the return code.</summary>
		public void BeginSheet(NSWindow docWindow, NativeHandle modalDelegate, Selector didEndSelector, IntPtr contextInfo, NSArray identities, string message)
		{
			var returnCode = (int)RunModal(identities, message);
			var target = Runtime.GetNSObject(modalDelegate.Handle);
			var method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.First(m => m.GetCustomAttribute<ExportAttribute>()?.Selector == didEndSelector.Name);
			method.Invoke(target, new object[] { docWindow, returnCode, contextInfo });
		}
	}
}
