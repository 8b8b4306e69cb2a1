using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Tune
{
    /// <summary>
    /// Interaction logic for Delay.xaml
    /// </summary>
    public partial class Delay : UserControl
    {
        /// <summary>
        /// Only loads the XAML; this view holds no logic of its own.
        /// </summary>
        public Delay()
        {
            InitializeComponent();
        }
    }
}
