using System.Windows.Controls;

namespace Armonia.UI.Views.StatusBar
{
    /// <summary>
    /// Interaction logic for StatusBarItemGroup.xaml
    /// </summary>
    public partial class StatusBarItemGroup : ItemsControl
    {
        /// <summary>
        /// Base must stay ItemsControl to match the XAML root element type.
        /// </summary>
        public StatusBarItemGroup()
        {
            InitializeComponent();
        }
    }
}
