/*
 * Loads the view, then registers three rulers with the chart tooltip, each paired with a label
 * format string.
 */
namespace Armonia.Workspace.Views.RubberBand.Config.AutoSetupSub.ImpedanceSettingsSub;

using System.Windows.Controls;

public partial class InspectImpedance : UserControl
{
    public InspectImpedance()
    {
        InitializeComponent();
        // Must follow InitializeComponent, which assigns the named fields ChartInfoTooltip and the
        // rulers; before that call they are null.
        this.ChartInfoTooltip.RegisterChartInfoProvider(this.freqRuler, "Freq.: {{X}}Hz", 0);
        this.ChartInfoTooltip.RegisterChartInfoProvider(this.magRuler, "Mag.: {{Y}}Ω", 1);
        this.ChartInfoTooltip.RegisterChartInfoProvider(this.phaseRuler, "Phase: {{Y}}°", 0);
    }
}
