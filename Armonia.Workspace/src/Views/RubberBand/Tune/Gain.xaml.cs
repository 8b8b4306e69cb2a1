using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Tune
{
    /// <summary>
    /// Interaction logic for Gain.xaml
    /// </summary>
    public partial class Gain : UserControl
    {
        /// <summary>
        /// Only loads the XAML; this view holds no logic of its own.
        /// </summary>
        public Gain()
        {
            InitializeComponent();
        }
    }
}
