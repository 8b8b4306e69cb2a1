using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Tune
{
    /// <summary>
    /// Interaction logic for Mute.xaml
    /// </summary>
    public partial class Mute : UserControl
    {
        /// <summary>
        /// Only loads the XAML; this view holds no logic of its own.
        /// </summary>
        public Mute()
        {
            InitializeComponent();
        }
    }
}
