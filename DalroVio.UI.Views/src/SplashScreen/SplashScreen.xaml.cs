using DalroVio.Utils;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.UI.Views.SplashScreen
{
    /// <summary>
    /// Logica di interazione per SplashScreen.xaml
    /// </summary>
    public partial class SplashScreen : Window
    {
        public SplashScreen()
        {
            // Named fields such as PrimaryMessage are null until InitializeComponent runs.
            InitializeComponent();
        }

    }
}
