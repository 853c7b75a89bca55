using System;
using System.Windows.Forms;

namespace Daldevel.AvaloniaUI.Desktop
{
    /// <summary>
    /// Shows the dialog of a view model. Without a window nobody answers: the dialog is named on the error output and
    /// is cancelled.
    /// </summary>
    public static class ViewLocator
    {
        public static DialogResult ShowDialog<TViewModel>(TViewModel viewModel)
        {
            Console.Error.WriteLine("Dialog: " + typeof(TViewModel).Name);
            return DialogResult.Cancel;
        }
    }
}
