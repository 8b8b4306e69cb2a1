using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Tune
{
    /// <summary>
    /// Interaction logic for Solo.xaml
    /// </summary>
    public partial class Solo : UserControl
    {
        /// <summary>
        /// Only loads the XAML; this view holds no logic of its own.
        /// </summary>
        public Solo()
        {
            InitializeComponent();
        }
    }
}
