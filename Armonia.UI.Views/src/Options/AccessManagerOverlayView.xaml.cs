using System.Windows;

namespace Armonia.UI.Views.Options;

/// <summary>
///     Interaction logic for AccessManagerOverlayView.xaml
/// </summary>
public partial class AccessManagerOverlayView : Window
{
    /// <summary>
    /// Password entry window with Save and Cancel; all content is declared in XAML.
    /// </summary>
    public AccessManagerOverlayView()
    {
        InitializeComponent();
    }
}
