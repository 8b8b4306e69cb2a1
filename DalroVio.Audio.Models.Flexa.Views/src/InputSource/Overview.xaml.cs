/*
 * Code-behind for an input-source overview whose button click calls SelectFlexaTab with this
 * control, unless the clicked line refuses detail display.
 */
using System.Windows;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Common.ViewModels;
using DalroVio.Audio.Models.Flexa.Views.Helpers;
using DalroVio.Audio.Models.Flexa.ViewModels;


namespace DalroVio.Audio.Models.Flexa.Views.InputSource;

/// <inheritdoc cref="System.Windows.Controls.ItemsControl" />
/// <summary>
///   Interaction logic for Overview.xaml
/// </summary>
public partial class Overview
{
    #region Construction

    public Overview()
    {
        InitializeComponent();
    }

    #endregion

    private void Button_Click(object sender,
                              RoutedEventArgs e)
    {
        if (!(sender is FrameworkElement fe)) return;

        // A DataContext that is not a signal-processing line skips this check and still selects
        // the tab; only a line whose CanShowDatil is false blocks it.
        if (fe.DataContext is ISignalProcessingLineViewModel line)
            if (!line.CanShowDatil)
                return;
        fe.SelectFlexaTab(this);
    }

}
