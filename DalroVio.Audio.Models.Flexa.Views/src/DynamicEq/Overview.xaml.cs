using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views.DynamicEq
{
    /// <summary>
    ///     Interaction logic for Overview.xaml
    /// </summary>
    public partial class Overview : UserControl
    {
        public Overview()
        {
            // Builds the panel from XAML; named elements are null before this.
            InitializeComponent();
        }
    }
}
