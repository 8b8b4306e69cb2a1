/*
 * Code-behind for a window whose content comes from its XAML; the constructor only loads that
 * markup.
 */
using System.Windows;
using Armonia.UI.ViewModels;
using Application = System.Windows.Application;

namespace Armonia.UI.Views.SplashScreen
{
    /// <summary>
    /// Interaction logic for SplashScreen.xaml
    /// </summary>
    public partial class SplashScreen : Window
    {
        public SplashScreen()
        {
            InitializeComponent();
        }
    }
}
