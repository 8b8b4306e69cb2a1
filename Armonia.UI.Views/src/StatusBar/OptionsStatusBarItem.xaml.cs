using System.Windows.Controls;

namespace Armonia.UI.Views.StatusBar
{
    /// <summary>
    /// Interaction logic for OptionsStatusBarItem.xaml
    /// </summary>
    public partial class OptionsStatusBarItem : UserControl
    {
        /// <summary>
        /// Base class must stay UserControl because the XAML root is UserControl.
        /// </summary>
        public OptionsStatusBarItem()
        {
            InitializeComponent();
        }
    }
}
