/*
 * Shows the view model's VPNs in a list box by name, starting on its selected VPN. Each change of
 * selection is written back, so the view model holds the current pick.
 */
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Daldevel.AvaloniaUI.Desktop.Views;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Desktop.ViewModels.VPN;

namespace Daldevel.RemoteDesktopManager.Desktop.AvaloniaUI.ManagerAvalonia.VPN
{
    /// <summary>
    /// The view of SelectVPNDialogViewModel: the VPNs by name, the one picked selected.
    /// </summary>
    public class SelectVPNDialog : DialogWindow
    {
        public SelectVPNDialog(SelectVPNDialogViewModel viewModel)
        {
            Title = viewModel.Title;
            var list = new ListBox
            {
                ItemsSource = viewModel.VPNs,
                SelectedItem = viewModel.SelectedVPN,
                ItemTemplate = new FuncDataTemplate<Connection>((connection, scope) => new TextBlock { Text = connection.Name })
            };
            // A cleared selection sets the view model's VPN to null.
            list.SelectionChanged += (sender, args) => viewModel.SelectedVPN = list.SelectedItem as Connection;
            Body = list;
        }
    }
}
