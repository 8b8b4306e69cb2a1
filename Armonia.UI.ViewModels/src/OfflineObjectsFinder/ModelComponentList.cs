using System;
using System.Collections.Generic;
using System.Linq;
using Armonia.UI.OfflineObjectsFinder;
using Caliburn.Micro;

namespace Armonia.UI.ViewModels.OfflineObjectsFinder
{
    /// <summary>
    /// One column of the finder's catalogue: the components it lists (the children of a category, or the details a
    /// search found) without those a filter hides, and the one chosen in it.
    /// </summary>
    public class ModelComponentList : PropertyChangedBase
    {
        private readonly IReadOnlyList<IModelComponent> m_items;
        private readonly Action<ModelComponentList, IModelComponent> m_onSelected;
        private IModelComponent m_selectedItem;

        public ModelComponentList(IEnumerable<IModelComponent> items, Action<ModelComponentList, IModelComponent> onSelected)
        {
            m_items = items.ToList();
            m_onSelected = onSelected;
        }

        /// <summary>
        /// The components of this column that no filter hides, in the order they were given.
        /// </summary>
        public IEnumerable<IModelComponent> FilteredItems => m_items.Where(x => !x.HiddenByFilter);

        /// <summary>
        /// The component chosen in this column; a new choice is handed to the finder, which opens the next column
        /// for a category.
        /// </summary>
        public IModelComponent SelectedItem
        {
            get { return m_selectedItem; }
            set
            {
                if (m_selectedItem == value)
                    return;

                m_selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
                m_onSelected(this, value);
            }
        }

        /// <summary>
        /// Tells the view that a filter changed which components are hidden.
        /// </summary>
        public void RefreshFilter()
        {
            NotifyOfPropertyChange(() => FilteredItems);
        }
    }
}
