using System.Windows;

namespace DalroVio.Controls
{
    /// <summary>
    /// A chart part that can tell which plot value lies under a point of its own visual space, so a
    /// <see cref="Charting.ChartInfoControl"/> can show the values under the mouse.
    /// </summary>
    public interface IProvideChartInfo
    {
        /// <summary>
        /// Maps a point relative to the provider's visual into plot space.
        /// </summary>
        Point ToPlotSpace(Point relativeVisualPoint);
    }
}
