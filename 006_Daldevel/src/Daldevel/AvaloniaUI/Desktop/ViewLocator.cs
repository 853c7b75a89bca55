using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Threading;
using Daldevel.AvaloniaUI.Desktop.Views;

namespace Daldevel.AvaloniaUI.Desktop
{
    /// <summary>
    /// Shows the dialog of a view model: its view is the dialog window named like it without "ViewModel", made from it.
    /// The dialog is modal and answers when it closes. Without a window (no Avalonia application runs on this thread)
    /// nobody answers: the dialog is named on the error output and is cancelled.
    /// </summary>
    public static class ViewLocator
    {
        public static DialogResult ShowDialog<TViewModel>(TViewModel viewModel)
        {
            if (Avalonia.Application.Current == null || !Dispatcher.UIThread.CheckAccess())
            {
                Console.Error.WriteLine("Dialog: " + typeof(TViewModel).Name);
                return DialogResult.Cancel;
            }

            var name = typeof(TViewModel).Name.Replace("ViewModel", string.Empty);
            var viewType = typeof(ViewLocator).Assembly.GetTypes().Single(t => t.Name == name && typeof(DialogWindow).IsAssignableFrom(t));
            var view = (DialogWindow)Activator.CreateInstance(viewType, viewModel);

            using (var closed = new CancellationTokenSource())
            {
                view.Closed += (sender, args) => closed.Cancel();
                var owner = (Avalonia.Application.Current.ApplicationLifetime as IClassicDesktopStyleApplicationLifetime)?.MainWindow;

                if (owner != null)
                {
                    view.ShowDialog(owner);
                }
                else
                {
                    view.Show();
                }

                Dispatcher.UIThread.MainLoop(closed.Token);
            }

            return view.Result;
        }
    }
}
