/*
 * Groups plot items under a coloured description and allows at most two of them to be visible at
 * once. Each added item is subscribed to and then made visible. When a visibility change pushes
 * the visible count past two, the item that just changed is hidden again, and the group then
 * announces that its first, last and visible items may have changed. Tick forwards to every item,
 * visible or not.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DalroVio.BaseImplementations;
using DalroVio.Extensions;
using DalroVio.Graphics.Media;

namespace DalroVio.Audio.Common.HistoryMonitor
{
    public class PlotGroup : PropertyChangedBase
    {
        private const int MAX_VISIBLE_PLOTITEMS = 2;
        private readonly ObservableCollection<PlotItem> m_plotItems;

        public string Description { get; private set; }
        public Color DescriptionColor { get; private set; }
        public ReadOnlyObservableCollection<PlotItem> PlotItems { get; private set; }

        public IEnumerable<PlotItem> VisiblePlotItems
        {
            get { return PlotItems.Where(x => x.IsVisible); }
        }

        public PlotItem FirstVisibleItem
        {
            get { return VisiblePlotItems.FirstOrDefault(); }
        }

        public PlotItem LastVisibleItem
        {
            get { return VisiblePlotItems.LastOrDefault(); }
        }

        public PlotGroup(string description, Color color)
        {
            Description = description;
            m_plotItems = new ObservableCollection<PlotItem>();
            PlotItems = m_plotItems.AsReadOnlyObservable();
            DescriptionColor = color;
        }

        private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!e.PropertyName.Equals("IsVisible")) return;

            if (VisiblePlotItems.Count() > MAX_VISIBLE_PLOTITEMS)
                ((PlotItem)sender).IsVisible = false;

            OnPropertyChanged("FirstVisibleItem");
            OnPropertyChanged("LastVisibleItem");
            OnPropertyChanged("VisiblePlotItems");
        }

        public void Add(PlotItem item)
        {
            item.PropertyChanged += item_PropertyChanged;
            m_plotItems.Add(item);
            // Subscribing before setting IsVisible lets the cap apply to the new item; adding a
            // third item to a group with two visible ones hides the third again.
            item.IsVisible = true;
        }

        public void Tick(int index, bool redraw)
        {
            foreach (var item in PlotItems)
                item.Tick(index, redraw);
        }
    }
}
