/*
 * Contract for a single plotted series: its history generator, a settable colour and visibility,
 * and plain and unit-qualified labels.
 */
using System.Windows.Media;
using DalroVio.Audio.Common.Windows.HistoryMonitor.Interfaces;

namespace DalroVio.Audio.Common.Windows.HistoryMonitor.Interfaces
{
    public interface IHistoryPlotItem
    {
        IHistoryGenerator Generator { get; }

        Color PlotColor { get; set; }

        bool IsVisible { get; set; }

        string Description { get; }

        string DetailedDescription { get; }
    }
}
