// Stand-in for Xceed.Wpf.DataGrid.DataGridCollectionViewSource: a CollectionViewSource whose view is a
// DataGridCollectionView carrying the source's auto filter mode.
using System.Collections;
using System.ComponentModel;
using System.Windows.Data;

namespace Xceed.Wpf.DataGrid
{
    public class DataGridCollectionViewSource : CollectionViewSource
    {
        public DataGridCollectionViewSource()
        {
            AutoFilterMode = AutoFilterMode.None;
        }

        public AutoFilterMode AutoFilterMode { get; set; }

        /// <summary>
        /// Whether the view works out the distinct values of each field for its filter lists.
        /// </summary>
        public bool DefaultCalculateDistinctValues { get; set; }

        /// <summary>
        /// A plain source is handed on wrapped, so that the view made over it is a DataGridCollectionView.
        /// </summary>
        protected override void OnSourceChanged(object oldSource, object newSource)
        {
            var items = newSource as IEnumerable;
            if (items != null && !(newSource is ViewFactory))
            {
                SetCurrentValue(SourceProperty, new ViewFactory(this, items));
                return;
            }
            base.OnSourceChanged(oldSource, newSource);
        }

        private sealed class ViewFactory : IEnumerable, ICollectionViewFactory
        {
            private readonly DataGridCollectionViewSource m_Owner;
            private readonly IEnumerable m_Items;

            public ViewFactory(DataGridCollectionViewSource owner, IEnumerable items)
            {
                m_Owner = owner;
                m_Items = items;
            }

            public ICollectionView CreateView()
            {
                return new DataGridCollectionView(m_Items) { AutoFilterMode = m_Owner.AutoFilterMode };
            }

            public IEnumerator GetEnumerator()
            {
                return m_Items.GetEnumerator();
            }
        }
    }
}
