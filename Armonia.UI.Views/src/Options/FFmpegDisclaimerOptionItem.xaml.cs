using System.Windows.Controls;

namespace Armonia.UI.Views.Options;

/// <summary>
/// Interaction logic for FFmpegDisclaimerOptionItem.xaml
/// </summary>
public partial class FFmpegDisclaimerOptionItem : UserControl
{
    /// <summary>
    /// Static codec notice page; its content is declared entirely in XAML.
    /// </summary>
    public FFmpegDisclaimerOptionItem()
    {
        InitializeComponent();
    }
}
