/*
 * A named, coloured group of plot items in which at most two can be visible. Any item that becomes
 * visible beyond that limit is switched back off. Each tick is passed to every item.
 */
using DalroVio.BaseImplementations;
using DalroVio.Extensions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;

namespace DalroVio.Audio.Common.Windows.HistoryMonitor
{
    public class PlotGroup : PropertyChangedBase
    {
        const int MAX_VISIBLE_PLOTITEMS = 2;

        private readonly ObservableCollection<PlotItem> m_plotItems;

        public PlotGroup(string description, Color color)
        {
            Description = description;
            m_plotItems = new ObservableCollection<PlotItem>();

            PlotItems = m_plotItems.AsReadOnlyObservable();
            DescriptionColor = color;
        }

        public string Description { get; private set; }

        public Color DescriptionColor { get; private set; }

        public ReadOnlyObservableCollection<PlotItem> PlotItems { get; private set; }

        public IEnumerable<PlotItem> VisiblePlotItems => PlotItems.Where(x => x.IsVisible);

        public PlotItem FirstVisibleItem => VisiblePlotItems.FirstOrDefault();

        public PlotItem LastVisibleItem => VisiblePlotItems.LastOrDefault();

        private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName.Equals(nameof(PlotItem.IsVisible)))
            {
                // Hiding the sender raises IsVisible again and re-enters this handler, where the
                // count is back to two. As a result, the notifications below fire once for each
                // pass.
                if (VisiblePlotItems.Count() > MAX_VISIBLE_PLOTITEMS)
                {
                    ((PlotItem)sender).IsVisible = false;
                }

                OnPropertyChanged(nameof(FirstVisibleItem));
                OnPropertyChanged(nameof(LastVisibleItem));
                OnPropertyChanged(nameof(VisiblePlotItems));
            }
        }

        public void Add(PlotItem item)
        {
            // The handler is subscribed before visibility is set, so a third item added is hidden
            // immediately by the cap.
            item.PropertyChanged += item_PropertyChanged;
            m_plotItems.Add(item);
            item.IsVisible = true;
        }

        public void Tick(int index, bool redraw)
        {
            // Hidden items are ticked as well, so their history keeps filling while they are off.
            foreach (var item in PlotItems)
            {
                item.Tick(index, redraw);
            }
        }
    }
}
