using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Design
{
    /// <summary>
    /// Interaction logic for SourceSettings.xaml
    /// </summary>
    public partial class SourceSettings : UserControl
    {
        public SourceSettings()
        {
            // Named elements such as TextBoxName stay null until this runs.
            InitializeComponent();
        }
    }
}
