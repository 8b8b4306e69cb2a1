/*
 * Window code-behind that, when the left mouse button goes down, picks an update kind from two
 * toggles and passes it to the update view model in its DataContext.
 */
using System.Windows;
using System.Windows.Input;
using DalroVio.Audio.Extensions.SystemList.ViewModels;

namespace DalroVio.Audio.Extensions.SystemList.Views;

public partial class SystemListUpdateDevices : Window
{
    public SystemListUpdateDevices()
    {
        InitializeComponent();
    }

    private void Update_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (DataContext is not ViewModels.SystemListUpdateDevices sysListViewModel) return;
        // Firmware takes priority over PresetList; if neither is checked, or DataContext is
        // another type, no update is requested.
        if (Firmware.IsChecked != null && Firmware.IsChecked.Value)
        {
            sysListViewModel.Update("Firmware");
            return;
        }
        if (PresetList.IsChecked != null && PresetList.IsChecked.Value) sysListViewModel.Update("PresetList");
    }
}
