// Stand-in for the WinForms names that the macOS build takes from its compatibility layer (host): DialogResult,
// the button that closed a prompt. Only the members that the project's files call.
namespace System.Windows.Forms
{
	public enum DialogResult
	{
		None = 0,
		OK = 1,
		Cancel = 2,
		Abort = 3,
		Retry = 4,
		Ignore = 5,
		Yes = 6,
		No = 7,
	}
}
