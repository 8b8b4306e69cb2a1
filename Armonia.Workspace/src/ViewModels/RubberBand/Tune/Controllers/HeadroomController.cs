/*
 * Keeps a selection summary for items that provide main output meters, published through
 * change-notifying properties. While active, the controller listens to the parent state's
 * SelectedItemsChanged event. Each change, and activation itself, reruns updateSelectedItems,
 * which copies the selection and derives SelectedHeadroomItem, IsEnabled and IsMismatch from it.
 * Deactivation detaches the handler and resets everything as if nothing were selected.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Armonia.Workspace.States;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.MVVM.Windows;

namespace Armonia.Workspace.ViewModels.RubberBand.Tune.Controllers
{
    public class HeadroomController : ActivablePropertyChangedBase
    {
        private readonly BaseWorkspaceState m_parent;
        private bool m_canEdit;
        private bool m_isEnabled;
        private bool m_isMismatch;
        private IProvideMainOutputMeters m_selectedEQItem;

        public bool IsEnabled
        {
            get { return m_isEnabled; }
            set
            {
                if (value == m_isEnabled) return;

                m_isEnabled = value;

                NotifyOfPropertyChange(() => IsEnabled);
            }
        }

        public bool IsMismatch
        {
            get { return m_isMismatch; }
            private set
            {
                if (m_isMismatch == value) return;

                m_isMismatch = value;

                NotifyOfPropertyChange(() => IsMismatch);
            }
        }

        /// <summary>
        /// Holds the first meter-providing item of the selection, or null when there is none. It
        /// stays set to that first item even when several are selected and IsMismatch is true.
        /// </summary>
        public IProvideMainOutputMeters SelectedHeadroomItem
        {
            get { return m_selectedEQItem; }
            private set
            {
                if (m_selectedEQItem == value) return;

                m_selectedEQItem = value;

                NotifyOfPropertyChange(() => SelectedHeadroomItem);
            }
        }

        private List<object> m_selectedItems = new List<object>();

        public List<object> SelectedItems
        {
            get { return m_selectedItems; }
            private set
            {
                if (m_selectedItems == value) return;

                m_selectedItems = value;

                NotifyOfPropertyChange(() => SelectedItems);
            }
        }

        public HeadroomController(BaseWorkspaceState parent)
        {
            m_parent = parent;
        }


        #region Subscriptions

        private void WorkspaceState_SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            updateSelectedItems(m_selectedItems, m_parent.SelectedItems);
        }

        #endregion

        private void subscribeToSelectionChanges()
        {
            m_parent.SelectedItemsChanged += WorkspaceState_SelectedItemsChanged;
        }

        private void unsubscribeToSelectionChanges()
        {
            m_parent.SelectedItemsChanged -= WorkspaceState_SelectedItemsChanged;
        }
       
        /// <summary>
        /// Copies the selection into a fresh list, so SelectedItems raises a change notification on
        /// every call, and a null selection becomes an empty list. The result depends on how many
        /// selected items are IProvideMainOutputMeters: 0 gives disabled with no mismatch, 1 gives
        /// enabled, and 2 or more gives disabled with IsMismatch true. For example, two metered
        /// items plus one other item count as 2.
        /// </summary>
        private void updateSelectedItems(IList oldSelected, IList<object> itemsToSelect)
        {
            SelectedItems = itemsToSelect?.ToList() ?? new List<object>();

            // Cleared first, so every return below leaves it false unless the multi-item branch
            // sets it.
            IsMismatch = false;

            var selected = SelectedItems.OfType<IProvideMainOutputMeters>().ToList();

            SelectedHeadroomItem = selected.FirstOrDefault();

            if (selected.Count < 1)
            {
                IsEnabled = false;
                return;
            }

            if (selected.Count > 1)
            {
                IsMismatch = true;
                IsEnabled = false;
                return;
            }

            IsEnabled = true;
          
        }

        protected override void OnActivate()
        {
            // Subscribing before the initial read means any later selection change is picked up.
            // The read then brings the properties in line with the current selection.
            subscribeToSelectionChanges();
            updateSelectedItems(m_selectedItems, m_parent.SelectedItems);
            base.OnActivate();
        }

        protected override void OnDeactivate(bool close)
        {
            unsubscribeToSelectionChanges();
            // Passing null empties SelectedItems and clears SelectedHeadroomItem, IsEnabled and
            // IsMismatch.
            updateSelectedItems(m_selectedItems, null);

            base.OnDeactivate(close);
        }
    }
}
