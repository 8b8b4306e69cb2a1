using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Tune
{
    /// <summary>
    /// Interaction logic for Polarity.xaml
    /// </summary>
    public partial class Polarity : UserControl
    {
        /// <summary>
        /// Only loads the XAML; this view holds no logic of its own.
        /// </summary>
        public Polarity()
        {
            InitializeComponent();
        }
    }
}
