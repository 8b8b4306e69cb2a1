/*
 * Code-behind for the marketplace view that forwards each row's install and uninstall button
 * clicks to the view model set as DataContext. Each handler first makes the clicked row's package
 * the SelectedPackage and then calls the view-model action.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Extensions.Marketplace.ViewModels;

namespace DalroVio.Audio.Extensions.Marketplace.Views;

public partial class Marketplace
{
    public Marketplace()
    {
        InitializeComponent();
    }

    private async void ButtonBase_SingleInstallClick(object sender, RoutedEventArgs e)
    {
        if (DataContext is not ViewModels.Marketplace vm || sender is not DalroVio.Controls.PlainButton button)
            return;

        // The as cast sets SelectedPackage to null when the row's data is not a
        // PackageResultViewModel.
        vm.SelectedPackage = button.DataContext as PackageResultViewModel;

        await vm.InstallSelectedPackage(true);
    }

    private void ButtonBase_SingleUninstallClick(object sender, RoutedEventArgs e)
    {
        if (DataContext is not ViewModels.Marketplace vm || sender is not DalroVio.Controls.PlainButton button)
            return;

        vm.SelectedPackage = button.DataContext as PackageResultViewModel;

        vm.UninstallSelectedPackage();
    }
}
