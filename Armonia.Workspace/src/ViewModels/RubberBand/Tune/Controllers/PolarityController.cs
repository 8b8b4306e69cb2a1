/*
 * Presents one polarity value for the selected items and lets a single toggle set it on all of
 * them. Which items count depends on InstallationSystemManager.Instance.IsDeployed: speakers when
 * deployed, rubber-band polarity providers otherwise. setValueSelectedItems and updateValue both
 * apply the same choice. While active, the controller re-reads the selection on every selection
 * change and on every property change of polarity components, whose handlers are attached as
 * amplifiers enter the current workspace's AmplifiersEntities. m_isUpdating is set during
 * updateValue so that those re-reads are skipped while the controller writes its own value.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Armonia.Workspace.States;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Entities.Wrappers;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.MVVM.Windows;

namespace Armonia.Workspace.ViewModels.RubberBand.Tune.Controllers
{
    public class PolarityController : ActivablePropertyChangedBase
    {
        private readonly BaseWorkspaceState m_parent;

        private bool m_isEnabled;

        private bool m_isMismatch;
        private bool m_isUpdating;
        private bool m_value;

        /// <summary>
        /// False exactly when no item of the current mode's type is selected.
        /// </summary>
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

        /// <summary>
        /// True when the selected items hold both polarity states; Value is then left at whatever
        /// it was.
        /// </summary>
        public bool IsMismatch
        {
            get { return m_isMismatch; }
            set
            {
                if (m_isMismatch == value) return;

                m_isMismatch = value;

                NotifyOfPropertyChange(() => IsMismatch);
            }
        }

        public bool Value
        {
            get { return m_value; }
            set
            {
                if (m_value == value) return;

                m_value = value;

                NotifyOfPropertyChange(() => Value);
            }
        }

        public PolarityController(BaseWorkspaceState parent)
        {
            m_parent = parent;
        }

        #region Subscriptions

        protected void AmplifiersEntities_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Old items are handled before new ones, so an item in both lists (moved or replaced by
            // itself) keeps its handler; manageEventsPolarity always unsubscribes before subscribing,
            // so an item added twice still holds one handler.
            if (e.OldItems != null)
                manageEventsPolarity(false, e.OldItems);

            if (e.NewItems != null)
                manageEventsPolarity(true, e.NewItems);
        }

        private void Polarity_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts to any property of the polarity component, not only its state.
            if (m_isUpdating)
                return;

            setValueSelectedItems();
        }

        protected void WorkspaceState_SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            setValueSelectedItems();
        }

        #endregion

        /// <summary>
        /// Without an argument it resolves a mismatch to true, which updateValue relies on when
        /// toggling a mixed selection.
        /// </summary>
        private void fixMismatch(bool value = true)
        {
            IsMismatch = false;
            Value = value;
        }

        private void manageEventsPolarity(bool newAmpli, IEnumerable items)
        {
            // Items that do not provide main polarities are skipped; every main polarity of the
            // others gets the same handler.
            foreach (var item in items.OfType<IProvideMainPolarity>())
            {
                foreach (var mainPolarity in item.MainPolarities.ToList())
                {
                    mainPolarity.Polarity.PropertyChanged -= Polarity_PropertyChanged;

                    if (newAmpli)
                        mainPolarity.Polarity.PropertyChanged += Polarity_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// In both modes a multi-component polarity is judged by its base state, and any other by
        /// EditableState. No matching item gives disabled with no mismatch. Items with both states
        /// set IsMismatch true and return without touching Value. Items that agree clear the
        /// mismatch and pass their shared state to Value. For example, false, false gives Value
        /// false, while true, false gives IsMismatch true.
        /// </summary>
        private void setValueSelectedItems()
        {
            if (m_isUpdating)
                return;

            List<IProvidePolarity> selected;

            if (InstallationSystemManager.Instance.IsDeployed)
            {
                // Copying into a List<IProvidePolarity> lets the checks below treat speakers and
                // rubber-band providers alike.
                selected =
                new List<IProvidePolarity>(
                    m_parent.SelectedItems.OfType<ISpeaker>().ToList());
            }
            else
            {
                selected =
                new List<IProvidePolarity>(m_parent.SelectedItems.OfType<IProvideRbPolarity>().ToList());
            }
           
            if (selected.Count < 1)
            {
                IsEnabled = false;
                IsMismatch = false;
                    
                return;
            }

            IsEnabled = true;

            // Together the two Any scans detect a mixed selection: a true state is present and so
            // is a false one.
            if (selected.Any(x =>
                (x.Polarity as IEditableMultiComponent<bool>)?.BaseEditableState ?? x.Polarity.EditableState))
            {
                if (selected.Any(x =>
                    !((x.Polarity as IEditableMultiComponent<bool>)?.BaseEditableState ?? x.Polarity.EditableState)))
                {
                    IsMismatch = true;
                    return;
                }
            }

            var firstItem = selected.FirstOrDefault();

            if (firstItem == null)
                return;

            fixMismatch((firstItem.Polarity as IEditableMultiComponent<bool>)?.BaseEditableState ??
                        firstItem.Polarity.EditableState);
        }

        private void subscribeToSelectionChanges()
        {
            m_parent.CurrentWorkspace.AmplifiersEntities.CollectionChanged += AmplifiersEntities_CollectionChanged;
            m_parent.SelectedItemsChanged += WorkspaceState_SelectedItemsChanged;
        }

        private void unsubscribeToSelectionChanges()
        {
            m_parent.CurrentWorkspace.AmplifiersEntities.CollectionChanged -= AmplifiersEntities_CollectionChanged;
            m_parent.SelectedItemsChanged -= WorkspaceState_SelectedItemsChanged;
        }

        /// <summary>
        /// A mismatch resolves to true; otherwise Value flips. For example, a mixed selection
        /// becomes all true and an all-true selection becomes all false. The value is then written
        /// into each selected item of the current mode, using the base state for multi-components.
        /// m_isUpdating stays set throughout, so the PropertyChanged echoes from these writes do
        /// not re-run setValueSelectedItems against a half-written selection.
        /// </summary>
        private void updateValue()
        {
            m_isUpdating = true;
            
            if (IsMismatch)
                fixMismatch();
            else
                Value = !Value;

            if (InstallationSystemManager.Instance.IsDeployed)
            {
                foreach (var item in m_parent.SelectedItems.OfType<ISpeaker>())
                {
                    var editableConfig = item.Polarity as IEditableMultiComponent<bool>;

                    if (editableConfig != null)
                    {
                        editableConfig.BaseEditableState = Value;
                    }
                    else
                    {
                        item.Polarity.EditableState = Value;
                    }
                }
            }
            else
            {
                foreach (var item in m_parent.SelectedItems.OfType<IProvideRbPolarity>())
                {
                    var editableConfig = item.Polarity as IEditableMultiComponent<bool>;

                    if (editableConfig != null)
                    {
                        editableConfig.BaseEditableState = Value;
                    }
                    else
                    {
                        item.Polarity.EditableState = Value;
                    }
                }
            }
           

            m_isUpdating = false;

            // Raised unconditionally after the flag is cleared, so bindings refresh even when
            // Value ended up unchanged, as when a mismatch resolves to a Value that was already
            // true.
            NotifyOfPropertyChange(() => Value);
        }

        protected override void OnActivate()
        {
            subscribeToSelectionChanges();
            // Reads the selection once at activation so the properties match it before any change
            // event arrives.
            setValueSelectedItems();
            base.OnActivate();
        }

        protected override void OnDeactivate(bool close)
        {
            // Only the two collection-level handlers are removed here; handlers on polarity
            // components stay attached.
            unsubscribeToSelectionChanges();
            base.OnDeactivate(close);
        }

        public void TogglePolarity()
        {
            updateValue();
        }
    }
}
