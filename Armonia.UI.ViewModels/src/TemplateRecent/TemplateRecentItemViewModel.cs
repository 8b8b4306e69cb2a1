/*
 * Holds one titled list of recent or template entries and its command buttons. UpdateItems copies
 * new entries into a collection this object owns. The Items getter applies the current text filter
 * each time it is read. Assigning SelectedItem runs the entry's OnSelected and closes the parent
 * when that returns true. Default selections go straight to the backing field, so they never
 * trigger an entry.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Caliburn.Micro;

namespace Armonia.UI.ViewModels.TemplateRecent
{
    public class TemplateRecentItemViewModel : PropertyChangedBase
    {
        #region Private property

        #region Filter
        private string m_filter;
        #endregion
        #region Items
        private ObservableCollection<BasePaw> m_items;
        #endregion
        #region Selected item 
        public BasePaw m_selectedItem { get; set; }
        #endregion
        #region Parent

        protected IClose m_parent { get; set; }

        #endregion

        #endregion

        #region Public property

        #region Filter

        public string Filter
        {
            get { return m_filter; }
            set
            {
                if (m_filter == value) return;
                m_filter = value;
                NotifyOfPropertyChange(() => Filter);
                // Items is recomputed on every read, so raising its change notification is what
                // makes the view run the new filter.
                NotifyOfPropertyChange(() => Items);

            }
        }
        #endregion

        #region Title, Items, and Selected item

        public string Title { get; private set; }

        public System.Collections.Generic.IEnumerable<BasePaw> Items
        {
            get
            {
                System.Collections.Generic.IEnumerable<BasePaw> tempItems = m_items;
                // Matching is a case-insensitive substring test on FileName, and entries with
                // CanBeFiltered false always stay. With filter "mix" and the entries new project
                // (not filterable), "Mix A" and "Show", the result is new project and "Mix A".
                if (!string.IsNullOrWhiteSpace(Filter))
                    tempItems = m_items.Where(el => (!el.CanBeFiltered) || ((el.CanBeFiltered) && (el.FileName.ToLower().Contains(m_filter.ToLower()))));
              
                // This writes the field, not SelectedItem, so the first filterable entry becomes
                // the default selection without calling OnSelected or closing the parent.
                m_selectedItem = tempItems.FirstOrDefault(i => i.CanBeFiltered);
                return tempItems;
            }
        }

        public BasePaw SelectedItem
        {
            get { return m_selectedItem; }
            set
            {
                if (m_selectedItem == value) return;
                m_selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
                if (m_selectedItem == null)
                    return;

                if (m_selectedItem.OnSelected())
                {
                    m_parent.TryClose();
                }
            }
        }
        #endregion

        #region Commands
        public ObservableCollection<TextButtonViewModel> Commands { get; set; }
        #endregion

        #endregion

        #region Constructor
        public TemplateRecentItemViewModel(IClose parent, string title, ObservableCollection<TextButtonViewModel> commands)
        {
            m_parent = parent;
            m_items = new ObservableCollection<BasePaw>();
            Title = title;
            Commands = commands;
        }
        #endregion


        public void UpdateItems(ObservableCollection<BasePaw> newItems)
        {
            m_items.Clear();
            foreach (var item in newItems)
                m_items.Add(item);

            // This uses the same direct field write as the Items getter, so refreshing the list
            // never opens an entry.
            m_selectedItem = m_items.FirstOrDefault(i => i.CanBeFiltered);
            NotifyOfPropertyChange(() => SelectedItem);
            NotifyOfPropertyChange(() => Items);
        }
    }

}
