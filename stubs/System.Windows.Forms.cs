// Stands in for the WinForms names that the macOS build takes from its compatibility layer (System.Windows.Forms).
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
