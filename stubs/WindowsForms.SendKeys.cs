// Stand-in for the WinForms names that the macOS build takes from its compatibility layer (host): SendKeys keeps the key
// sequences sent to the focused window. Only the members that the project's files call.
namespace System.Windows.Forms
{
	public static class SendKeys
	{
		public static List<string> Sent { get; } = new List<string>();

		public static void Send(string keys)
		{
			lock (Sent)
				Sent.Add(keys);
		}
	}
}
