// Stand-in for the WinForms names that the macOS build takes from its compatibility layer: the answer of a dialog.
namespace System.Windows.Forms
{
	public enum DialogResult
	{
		None,
		OK,
		Cancel,
		Abort,
		Retry,
		Ignore,
		Yes,
		No
	}
}
