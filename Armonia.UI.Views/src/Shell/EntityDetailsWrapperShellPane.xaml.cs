using System.Windows.Controls;

namespace Armonia.UI.Views.Shell
{
    /// <summary>
    /// Interaction logic for EntityDetailsWrapperShellPane.xaml
    /// </summary>
    public partial class EntityDetailsWrapperShellPane : UserControl
    {
        public EntityDetailsWrapperShellPane()
        {
            // The XAML shows the pane's entity through its details template.
            InitializeComponent();
        }
    }
}
