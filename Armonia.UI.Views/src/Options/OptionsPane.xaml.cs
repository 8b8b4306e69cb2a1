/*
 * Closes the options window when Enter is pressed by passing the window to its view model's Close
 * method.
 */
using System.Windows;
using System.Windows.Input;
using Application = System.Windows.Application;
using Key = System.Windows.Input.Key;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;

namespace Armonia.UI.Views.Options;

/// <summary>
///     Interaction logic for OptionsPane.xaml
/// </summary>
public partial class OptionsPane : Window
{
    public OptionsPane()
    {
        InitializeComponent();
    }

    private void OptionsPane_OnKeyDown(object sender, KeyEventArgs e)
    {
        // Other keys, and any data context that is not the options view model, are ignored.
        if (e.Key == Key.Enter)
            if (DataContext is not ViewModels.Options.OptionsPane viewModel)
                return;
            else
                viewModel.Close(this);
    }
}
