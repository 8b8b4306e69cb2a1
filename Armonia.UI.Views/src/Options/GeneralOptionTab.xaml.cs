using System.Windows.Controls;

namespace Armonia.UI.Views.Options;

/// <summary>
///     Interaction logic for GeneralOptionTab.xaml
/// </summary>
public partial class GeneralOptionTab : UserControl
{
    /// <summary>
    /// General settings tab; its content is declared entirely in XAML.
    /// </summary>
    public GeneralOptionTab()
    {
        InitializeComponent();
    }
}
