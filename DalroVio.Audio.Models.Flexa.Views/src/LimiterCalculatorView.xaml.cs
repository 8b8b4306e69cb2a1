/*
 * Code-behind for a WPF window; its constructor only loads the XAML markup.
 */
using System.Windows;

namespace DalroVio.Audio.Models.Flexa.Views
{
    public partial class LimiterCalculatorView : Window
    {
        public LimiterCalculatorView()
        {
            InitializeComponent();
        }
    }
}
