using System.Windows;
using System.Windows.Media.Animation;

namespace Armonia.UI.Views.StatusBar;
/// <summary>
/// Interaction logic for OnlineStatusBarItem.xaml
/// </summary>
public partial class OnlineStatusBarItem
{
    public OnlineStatusBarItem()
    {
        // Loads the XAML; its x:Name values drive Caliburn.Micro binding by name.
        InitializeComponent();
    }
}
