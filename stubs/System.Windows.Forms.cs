// Stand-in for the WinForms names that the macOS build takes from its compatibility layer: the answer of a dialog.
// Only the members that the project's files call.
namespace System.Windows.Forms
{
	public enum DialogResult
	{
		None,
		OK,
		Cancel
	}
}
