// Stand-in for the WinForms names that the macOS build takes from its compatibility layer: DialogResult, the answer
// a prompt gives (the values are WinForms' own).
namespace System.Windows.Forms
{
	public enum DialogResult
	{
		None = 0,
		OK = 1,
		Cancel = 2,
		Abort = 3,
		Retry = 4,
		Yes = 6,
		No = 7,
	}
}
