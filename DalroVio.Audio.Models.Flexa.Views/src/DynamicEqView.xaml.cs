using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    ///     Interaction logic for DynamicEqView.xaml
    /// </summary>
    public partial class DynamicEqView : UserControl
    {
        public DynamicEqView()
        {
            // Loads the compiled XAML layout; without it the view renders empty.
            InitializeComponent();
        }
    }
}
