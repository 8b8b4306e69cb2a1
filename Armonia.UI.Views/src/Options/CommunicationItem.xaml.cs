/*
 * When the control loads, it removes the Dante column from the network interface list if the bound
 * view model reports that Dante is unsupported.
 */
using System.Windows;
using Armonia.UI.ViewModels.Options;
using UserControl = System.Windows.Controls.UserControl;
using GridView = System.Windows.Controls.GridView;

namespace Armonia.UI.Views.Options;

/// <summary>
///     Interaction logic for CommunicationItem.xaml
/// </summary>
public partial class CommunicationItem : UserControl
{
    public CommunicationItem()
    {
        InitializeComponent();
        Loaded += OnLoaded;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        // Nothing is removed if the data context is another type or the list's view is not a
        // GridView.
        if (DataContext is ViewModels.Options.CommunicationItem { IsDanteSupported: false })
            if (AvailableNICDetails.View is GridView dataGrid)
                dataGrid.Columns.Remove(DanteColumn);
    }
}
