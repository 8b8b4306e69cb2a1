/*
 * Window code-behind that, when the left mouse button goes down, reads two toggles and passes the
 * matching operation name to the standby view model held in its DataContext.
 */
using System.Windows;
using System.Windows.Input;
using DalroVio.Audio.Extensions.SystemList.ViewModels;

namespace DalroVio.Audio.Extensions.SystemList.Views;

public partial class SystemListStanbyDevices : Window
{
    public SystemListStanbyDevices()
    {
        InitializeComponent();
    }

    private void StandBy_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (DataContext is not ViewModels.SystemListStanbyDevices sysListViewModel) return;
        // TurnOn is checked first, so it wins when both are set; a null IsChecked counts as
        // unchecked, and nothing is sent when neither is.
        if (TurnOn.IsChecked != null && TurnOn.IsChecked.Value)
        {
            sysListViewModel.StanByOperation("TurnOn");
            return;
        }
        if (TurnOff.IsChecked != null && TurnOff.IsChecked.Value) sysListViewModel.StanByOperation("TurnOff");
    }
}
