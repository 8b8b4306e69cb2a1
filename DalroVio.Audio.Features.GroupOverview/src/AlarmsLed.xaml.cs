using System.Windows.Controls;

namespace DalroVio.Audio.Features.GroupOverview
{
    /// <summary>
    /// Interaction logic for AlarmsLed.xaml
    /// </summary>
    public partial class AlarmsLed : UserControl
    {
        /// <summary>
        /// Visual-only control; the constructor just loads the XAML.
        /// </summary>
        public AlarmsLed()
        {
            InitializeComponent();
        }
    }
}
