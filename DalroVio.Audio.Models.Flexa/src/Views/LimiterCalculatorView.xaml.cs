using System.Windows;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for LimiterCalculatorView.xaml
    /// </summary>
    public partial class LimiterCalculatorView : Window
    {
        /// <summary>
        /// This opens as its own top-level window rather than embedded in a screen.
        /// </summary>
        public LimiterCalculatorView()
        {
            InitializeComponent();
        }
    }
}
