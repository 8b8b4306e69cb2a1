using System.Windows;
using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Tune
{
    /// <summary>
    /// The EQ band's view.
    /// </summary>
    public partial class EQ : UserControl
    {
        public EQ()
        {
            InitializeComponent();
        }

        private void EditEqualizers_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as Armonia.Workspace.ViewModels.RubberBand.Tune.EQ)?.EQController.EditEqualizers();
        }
    }
}
