using System.Windows.Controls;

namespace DalroVio.Audio.Features.GroupOverview
{
    /// <summary>
    /// Interaction logic for AlarmsLed.xaml
    /// </summary>
    public partial class AlarmsLed : UserControl
    {
        /// <summary>
        /// Only loads the XAML layout; this control has no logic of its own.
        /// </summary>
        public AlarmsLed()
        {
            InitializeComponent();
        }
    }
}
