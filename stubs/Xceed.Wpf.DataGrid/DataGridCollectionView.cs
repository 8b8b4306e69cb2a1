// Stand-in for Xceed.Wpf.DataGrid.DataGridCollectionView: the grid's view over its source, with Filter and Refresh
// and, per item property, the auto filter values a row must hold to be shown (combined as AutoFilterMode says).
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;

namespace Xceed.Wpf.DataGrid
{
    public class DataGridCollectionView : CollectionView
    {
        private readonly Dictionary<string, IList> m_AutoFilterValues = new Dictionary<string, IList>();

        public DataGridCollectionView(IEnumerable collection) : base(collection)
        {
            AutoFilterMode = AutoFilterMode.None;
            foreach (object item in collection)
            {
                if (item == null)
                    continue;
                foreach (var property in item.GetType().GetProperties())
                {
                    if (!m_AutoFilterValues.ContainsKey(property.Name))
                        m_AutoFilterValues.Add(property.Name, new ObservableCollection<object>());
                }
            }
        }

        public AutoFilterMode AutoFilterMode { get; set; }

        /// <summary>
        /// Per item property name, the values a row may hold there; an empty list filters nothing.
        /// </summary>
        public IDictionary<string, IList> AutoFilterValues
        {
            get { return m_AutoFilterValues; }
        }

        public override bool PassesFilter(object item)
        {
            if (!base.PassesFilter(item))
                return false;
            if (AutoFilterMode == AutoFilterMode.None || item == null)
                return true;
            var active = m_AutoFilterValues.Where(entry => entry.Value.Count > 0).ToList();
            if (active.Count == 0)
                return true;
            var matches = active.Select(entry =>
            {
                var property = item.GetType().GetProperty(entry.Key);
                return property != null && entry.Value.Contains(property.GetValue(item, null));
            });
            return AutoFilterMode == AutoFilterMode.And ? matches.All(match => match) : matches.Any(match => match);
        }
    }
}
