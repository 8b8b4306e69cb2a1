/*
 * Backs a WPF window that only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using P = DalroVio;
namespace Armonia.UI.Views.Workspace
{
    /// <summary>
    /// Interaction logic for EntitySourceFinder.xaml
    /// </summary>
    public partial class EntitySourceFinder : Window
    {
        public EntitySourceFinder()
        {
            // Named XAML elements are null until this call runs.
            InitializeComponent();
        }
    }
}
