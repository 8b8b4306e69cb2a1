using System.Windows.Media;

namespace DalroVio.Controls.Charting.PieChart.PieChart
{
    /// <summary>
    /// Chooses the brush of one pie piece and its legend entry.
    /// </summary>
    public interface IColorSelector
    {
        Brush SelectBrush(object item, int index);
    }
}
