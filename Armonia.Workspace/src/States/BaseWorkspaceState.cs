using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Armonia.Workspace.Enums;
using Armonia.Workspace.ViewModels.RubberBand;
using Caliburn.Micro;
using DalroVio.Controls;
using DalroVio.Controls.Designer;
using DalroVio.Controls.Interfaces;
using DalroVio.MVVM.Windows;

namespace Armonia.Workspace.States
{
    /// <summary>
    /// One mode of the <see cref="ViewModels.Workspace"/> (design, config, tune, show...): it holds the
    /// selection made in that mode, builds the mode's rubber band panel and decides what the user may
    /// drag, move, unassign or open while the mode is active. It is the state of the workspace designer boxes
    /// (<see cref="Designer.WorkspaceDesignerBox"/> accepts only workspace states), and is activated and deactivated by
    /// the workspace when the mode changes.
    /// </summary>
    public abstract class BaseWorkspaceState : DesignerBoxState, INotifyPropertyChanged, IActivate, IDeactivate, ISelectionHolder, IDisposable
    {
        #region Private members

        private bool m_isActive;
        private bool m_isInitialized;
        private bool m_aggregateSelectionChange;
        private bool m_selectionChangedWhileAggregating;

        private BaseRubberBand m_rubberBand;
        private bool m_isInAlarm;
        private WorkspaceViewMode m_selectedViewMode;

        #endregion

        #region Events

        /// <summary>
        /// Raised after <see cref="SelectedItems"/> changed, with the collection change.
        /// </summary>
        public event NotifyCollectionChangedEventHandler SelectedItemsChanged;

        /// <summary>
        /// Raised before items are selected or deselected, so listeners can add the items that go with them.
        /// </summary>
        public event EventHandler<EnsureSelectionItemsEventArgs> EnsureSelectionItems;

        /// <summary>
        /// Raised after the selection changed.
        /// </summary>
        public event EventHandler SelectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<ActivationEventArgs> Activated;

        public event EventHandler<DeactivationEventArgs> Deactivated;

        #endregion

        #region Properties

        public abstract string Name { get; }

        /// <summary>
        /// True while this is the workspace's mode.
        /// </summary>
        public bool IsActive
        {
            get { return m_isActive; }
            private set
            {
                if (m_isActive == value) return;
                m_isActive = value;
                OnPropertyChanged(nameof(IsActive));
            }
        }

        /// <summary>
        /// While true, <see cref="SelectionChanged"/> waits; set back to false, it is raised once for the changes
        /// made meanwhile (a rubber band selecting many items).
        /// </summary>
        public bool AggregateSelectionChange
        {
            get { return m_aggregateSelectionChange; }
            set
            {
                if (m_aggregateSelectionChange == value) return;
                m_aggregateSelectionChange = value;
                if (!value && m_selectionChangedWhileAggregating)
                {
                    m_selectionChangedWhileAggregating = false;
                    SelectionChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public ViewModels.Workspace CurrentWorkspace { get; }

        public BindableCollection<object> SelectedItems { get; }

        IList<object> ISelectionHolder.SelectedItems => SelectedItems;

        /// <summary>
        /// The mode's panel, built by <see cref="InitializeRubberBand"/> on first use.
        /// </summary>
        public BaseRubberBand RubberBand
        {
            get
            {
                if (m_rubberBand == null)
                {
                    m_rubberBand = InitializeRubberBand();
                    m_rubberBand.PropertyChanged += RubberBand_PropertyChanged;
                    IsInAlarm = m_rubberBand.OverallMismatch;
                }
                return m_rubberBand;
            }
        }

        /// <summary>
        /// True while the mode's panel shows a mismatch among the selected items.
        /// </summary>
        public bool IsInAlarm
        {
            get { return m_isInAlarm; }
            private set
            {
                if (m_isInAlarm == value) return;
                m_isInAlarm = value;
                OnPropertyChanged(nameof(IsInAlarm));
            }
        }

        /// <summary>
        /// The view mode this state asks the workspace for: the automatic one when the state uses it,
        /// <see cref="SupportedViewMode"/> otherwise.
        /// </summary>
        public WorkspaceViewMode SelectedViewMode
        {
            get { return m_selectedViewMode; }
            private set
            {
                if (m_selectedViewMode == value) return;
                m_selectedViewMode = value;
                OnPropertyChanged(nameof(SelectedViewMode));
            }
        }

        public virtual WorkspaceViewMode SupportedViewMode => WorkspaceViewMode.DualView;

        public virtual bool UseAutomaticViewMode => false;

        public virtual bool LockRubberBand => false;

        public virtual bool ShowTopButtonBars => false;

        public virtual bool CanSelectWsGraphicComponents => false;

        public virtual bool RequireEntitiesSortedSelection => false;

        public virtual bool ShowsSourcesNavigator => false;

        public virtual bool ShowsZonesNavigator => false;

        #endregion

        #region Constructors

        protected BaseWorkspaceState(ViewModels.Workspace currentWorkspace)
        {
            CurrentWorkspace = currentWorkspace;
            SelectedItems = new BindableCollection<object>();
            SelectedItems.CollectionChanged += SelectedItems_CollectionChanged;
            m_selectedViewMode = SupportedViewMode;
        }

        #endregion

        #region Selection

        public void SelectItem(object item)
        {
            SelectRange(new[] { item });
        }

        public void DeselectItem(object item)
        {
            DeselectRange(new[] { item });
        }

        /// <summary>
        /// Adds the items not yet selected, with those the <see cref="EnsureSelectionItems"/> listeners add to them.
        /// </summary>
        public void SelectRange(IEnumerable<object> items)
        {
            var args = new EnsureSelectionItemsEventArgs(items, NotifyCollectionChangedAction.Add);
            EnsureSelectionItems?.Invoke(this, args);
            var toAdd = args.Items.Where(x => x != null && !SelectedItems.Contains(x)).Distinct().ToList();
            if (toAdd.Count > 0)
                SelectedItems.AddRange(toAdd);
        }

        /// <summary>
        /// Removes the selected items among <paramref name="items"/>, with those the listeners add to them.
        /// </summary>
        public void DeselectRange(IEnumerable<object> items)
        {
            var args = new EnsureSelectionItemsEventArgs(items, NotifyCollectionChangedAction.Remove);
            EnsureSelectionItems?.Invoke(this, args);
            var toRemove = args.Items.Where(SelectedItems.Contains).Distinct().ToList();
            if (toRemove.Count > 0)
                SelectedItems.RemoveRange(toRemove);
        }

        void ISelectionHolder.UnselectRange(IEnumerable<object> items)
        {
            DeselectRange(items);
        }

        public void ClearSelectedItems()
        {
            if (SelectedItems.Count > 0)
                SelectedItems.Clear();
        }

        private void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var items = e.Action == NotifyCollectionChangedAction.Remove ? e.OldItems : e.NewItems;
            OnSelectedItemsChanged(e.Action, items);
            SelectedItemsChanged?.Invoke(this, e);
            if (AggregateSelectionChange)
                m_selectionChangedWhileAggregating = true;
            else
                SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called on each selection change with the added items, or the removed ones; null on a reset.
        /// </summary>
        protected virtual void OnSelectedItemsChanged(NotifyCollectionChangedAction action, IList items)
        {
            if (action == NotifyCollectionChangedAction.Reset || items == null)
                return;
            // The removed items leave the panel's selection-dependent values, so the panel is told again.
            NotifyOfPropertyChange(nameof(SelectedItems));
        }

        #endregion

        #region Rules of the mode

        protected virtual BaseRubberBand InitializeRubberBand()
        {
            return EmptyRubberBand.Istance;
        }

        public override bool IsRightMouseDownEnabled()
        {
            return true;
        }

        public virtual bool CanDragItems(object itemToDrag)
        {
            return false;
        }

        public override bool CanMove(DesignerBoxItem item)
        {
            return item != null && CanDragItems(item.Content);
        }

        public virtual bool CanShowDetails(DalroVio.Entities.IEntity entity)
        {
            return entity != null;
        }

        public virtual bool CanUnassign()
        {
            return !LockRubberBand;
        }

        /// <summary>
        /// A double click on an entity goes to the mode's panel, for entities whose details this mode may show.
        /// </summary>
        public virtual void OnEntityMouseDoubleClick(ContentControl entityControl, MouseButtonEventArgs args)
        {
            if (entityControl?.Content is DalroVio.Entities.IEntity entity && !CanShowDetails(entity))
                return;
            RubberBand.OnEntityMouseDoubleClick(entityControl, args);
        }

        #endregion

        #region View mode

        protected virtual WorkspaceViewMode GetAutomaticViewMode()
        {
            return SupportedViewMode;
        }

        /// <summary>
        /// Works out <see cref="SelectedViewMode"/> again and, while this state is active and the workspace
        /// lets states choose the view, applies it to the workspace.
        /// </summary>
        protected void UpdateAutomaticViewMode()
        {
            SelectedViewMode = UseAutomaticViewMode ? GetAutomaticViewMode() : SupportedViewMode;
            if (IsActive && UseAutomaticViewMode && CurrentWorkspace != null && CurrentWorkspace.IsAutomaticViewModeEnabled)
                CurrentWorkspace.ViewMode = SelectedViewMode;
        }

        #endregion

        #region Activation

        public void Activate()
        {
            if (IsActive)
                return;
            var initialized = !m_isInitialized;
            m_isInitialized = true;
            IsActive = true;
            OnActivate();
            Activated?.Invoke(this, new ActivationEventArgs { WasInitialized = initialized });
        }

        /// <summary>
        /// Once activated a first time, a state runs its deactivation on every call.
        /// </summary>
        public void Deactivate(bool close)
        {
            if (!IsActive && !m_isInitialized)
                return;
            IsActive = false;
            OnDeactivate(close);
            Deactivated?.Invoke(this, new DeactivationEventArgs { WasClosed = close });
        }

        protected virtual void OnActivate()
        {
            if (CurrentWorkspace != null)
                AttachWorkspaceEvents(CurrentWorkspace);
            UpdateAutomaticViewMode();
        }

        protected virtual void OnDeactivate(bool close)
        {
            if (CurrentWorkspace != null)
                DetachWorkspaceEvents(CurrentWorkspace);
            if (close)
                Dispose();
        }

        protected virtual void AttachWorkspaceEvents(ViewModels.Workspace workspace)
        {
            DetachWorkspaceEvents(workspace);
            workspace.PropertyChanged += Workspace_PropertyChanged;
        }

        protected virtual void DetachWorkspaceEvents(ViewModels.Workspace workspace)
        {
            workspace.PropertyChanged -= Workspace_PropertyChanged;
        }

        private void Workspace_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ViewModels.Workspace.IsAutomaticViewModeEnabled))
                UpdateAutomaticViewMode();
        }

        private void RubberBand_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(BaseRubberBand.OverallMismatch))
                IsInAlarm = m_rubberBand.OverallMismatch;
        }

        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            NotifyOfPropertyChange(propertyName);
        }

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> on the UI thread.
        /// </summary>
        public void NotifyOfPropertyChange(string propertyName)
        {
            Execute.OnUIThread(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)));
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Drops the selection handler and the panel this state built (the shared empty panel stays).
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;
            SelectedItems.CollectionChanged -= SelectedItems_CollectionChanged;
            if (m_rubberBand != null)
            {
                m_rubberBand.PropertyChanged -= RubberBand_PropertyChanged;
                if (!ReferenceEquals(m_rubberBand, EmptyRubberBand.Istance))
                    m_rubberBand.Dispose();
                m_rubberBand = null;
            }
        }

        #endregion
    }
}
