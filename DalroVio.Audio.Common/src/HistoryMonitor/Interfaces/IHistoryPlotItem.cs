/*
 * Pairs a history generator with a settable plot color and visibility, plus short and detailed
 * description texts.
 */
using DalroVio.Graphics.Media;

namespace DalroVio.Audio.Common.HistoryMonitor.Interfaces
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
