using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Design.PhysicalControls
{
    /// <summary>
    /// Interaction logic for Level.xaml
    /// </summary>
    public partial class Level : UserControl
    {
        public Level()
        {
            // Layout and bindings come from the XAML.
            InitializeComponent();
        }
    }
}
