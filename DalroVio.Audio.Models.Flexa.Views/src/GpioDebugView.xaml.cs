using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for GpioDebugView.xaml
    /// </summary>
    public partial class GpioDebugView : UserControl
    {
        /// <summary>
        /// Holds no logic; behaviour comes from the XAML and its bound view model.
        /// </summary>
        public GpioDebugView()
        {
            InitializeComponent();
        }

    }
}
