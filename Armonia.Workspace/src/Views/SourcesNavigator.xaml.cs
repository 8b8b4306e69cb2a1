/*
 * Code-behind for the sources navigator view; it only loads its XAML.
 */
namespace Armonia.Workspace.Views
{
    using System.Windows.Controls;
    public partial class SourcesNavigator : UserControl
    {
        public SourcesNavigator()
        {
            InitializeComponent();
        }
    }
}
