using DalroVio.Extensions;
using System.Collections.ObjectModel;

namespace DalroVio.Audio.Common.Windows.HistoryMonitor
{
    /// <summary>
    /// Top-level container that gives every group the same tick index.
    /// </summary>
    public class PlotWrapper
    {
        private readonly ObservableCollection<PlotGroup> m_plotGroups;

        public PlotWrapper(string description)
        {
            m_plotGroups = new ObservableCollection<PlotGroup>();

            // Callers see a read-only view. Groups can only be added through Add.
            PlotGroups = m_plotGroups.AsReadOnlyObservable();
            Description = description;
        }

        /// <summary>
        /// Contains the <see cref="DalroVio.Audio.Common.Windows.HistoryMonitor.PlotGroup"/> collection.
        /// </summary>
        public ReadOnlyObservableCollection<PlotGroup> PlotGroups { get; private set; }

        /// <summary>
        /// Gets the wrapper's description.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Adds a <see cref="DalroVio.Audio.Common.Windows.HistoryMonitor.PlotGroup"/> entry to the collection.
        /// </summary>
        /// <param name="group"><see cref="DalroVio.Audio.Common.Windows.HistoryMonitor.PlotGroup"/> to add.</param>
        public void Add(PlotGroup group)
        {
            m_plotGroups.Add(group);
        }

        /// <summary>
        /// Updates all available plot groups.
        /// </summary>
        public void Tick(int index, bool redraw)
        {
            // Groups are ticked in the order they were added, and each group ticks all of its
            // items.
            foreach (var item in PlotGroups)
            {
                item.Tick(index, redraw);
            }
        }
    }
}
