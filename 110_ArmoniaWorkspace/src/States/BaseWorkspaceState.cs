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
    /// drag, move, unassign or open while the mode is active.
    /// </summary>
    public abstract class BaseWorkspaceState : ActivablePropertyChangedBase, ISelectionHolder, IDisposable
    {
        #region Private members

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

        #endregion

        #region Properties

        public abstract string Name { get; }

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

        public virtual bool IsRightMouseDownEnabled()
        {
            return true;
        }

        public virtual bool CanDragItems(object itemToDrag)
        {
            return false;
        }

        public virtual bool CanMove(DesignerBoxItem item)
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

        protected override void OnActivate()
        {
            base.OnActivate();
            if (CurrentWorkspace != null)
                AttachWorkspaceEvents(CurrentWorkspace);
            UpdateAutomaticViewMode();
        }

        protected override void OnDeactivate(bool close)
        {
            if (CurrentWorkspace != null)
                DetachWorkspaceEvents(CurrentWorkspace);
            base.OnDeactivate(close);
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
