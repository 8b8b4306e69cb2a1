/*
 * Code-behind for a live impedance chart that attaches tooltip text to its rulers: frequency in
 * hertz, magnitude in ohms and phase in degrees.
 */
using DalroVio.Controls;
using DalroVio.Controls.Charting;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for LiveImpedanceChannelView.xaml
    /// </summary>
    public partial class LiveImpedanceChannelView : UserControl
    {
        public LiveImpedanceChannelView()
        {
            this.InitializeComponent();

            ChartInfoTooltip.RegisterChartInfoProvider(freqRuler, "Freq.: {{X}}Hz", 0);
            ChartInfoTooltip.RegisterChartInfoProvider(magRuler, "Mag.: {{Y}}Ω", 1);
            ChartInfoTooltip.RegisterChartInfoProvider(phaseRuler, "Phase: {{Y}}°", 0);
        }
    }
}
