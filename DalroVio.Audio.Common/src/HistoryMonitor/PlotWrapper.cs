/*
 * Sits at the top of the plot hierarchy as a described list of plot groups exposed read-only. One
 * Tick call reaches every group, then every item, then its generator, so each generator samples
 * once at the same index.
 */
using System.Collections.ObjectModel;
using DalroVio.Extensions;

namespace DalroVio.Audio.Common.HistoryMonitor
{
    public class PlotWrapper
    {
        private readonly ObservableCollection<PlotGroup> m_plotGroups;

        public ReadOnlyObservableCollection<PlotGroup> PlotGroups { get; private set; }
        public string Description { get; private set; }

        public PlotWrapper(string description)
        {
            m_plotGroups = new ObservableCollection<PlotGroup>();
            PlotGroups = m_plotGroups.AsReadOnlyObservable();

            Description = description;
        }

        public void Add(PlotGroup group)
        {
            m_plotGroups.Add(group);
        }

        public void Tick(int index, bool redraw)
        {
            foreach (var group in PlotGroups)
                group.Tick(index, redraw);
        }
    }

}
