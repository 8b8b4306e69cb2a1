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
            // The XAML declares no child elements, so this builds an empty control.
            InitializeComponent();
        }
    }
}
