/*
 * Designer surface that keeps its item selection in step with a view-model list bound to
 * BindableSelectedItems. Changes to that list drive SetSelectedItems, and any other selection
 * change throws. User gestures such as rubber-band, select-all, connected-select or Escape act on
 * MultiSelectableBorder children or go through the current BaseWorkspaceState. Two flags stop the
 * bound list and its optional re-sorting from feeding back into each other. While loaded, the box
 * handles shell copy/paste events and string messages from the event aggregator, and it keeps
 * images and notes beneath other items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Armonia.Common;
using Armonia.UI;
using Armonia.UI.Shell;
using Armonia.UI.ViewModels;
using Armonia.Workspace.Helpers;
using Armonia.Workspace.States;
using Caliburn.Micro;
using DalroVio;
using DalroVio.Audio.Common.Windows.Interfaces;
using DalroVio.Controls;
using DalroVio.Controls.Designer;
using DalroVio.Controls.Extensions;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Events;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.Windows;
using DalroVio.Windows.Input;
using SelectionMode = DalroVio.Controls.Interfaces.SelectionMode;
using TaskFactoryExtension = DalroVio.Controls.Extensions.TaskFactoryExtension;

namespace Armonia.Workspace.Designer
{
    public class WorkspaceDesignerBox
        : PositionAwareDesignerBox, IHandle<string>
    {
        // Dependency properties
        public static readonly DependencyProperty BindableSelectedItemsProperty =
            DependencyProperty.Register("BindableSelectedItems", typeof(IList),
                typeof(WorkspaceDesignerBox), new FrameworkPropertyMetadata(null, onBindableSelctedItemsChanged));


        /// <summary>
        /// The property is registered as IList, but the change callback converts with as, so any
        /// value that isn't an IObservableCollection&lt;object&gt; is handled like null and gets no
        /// change subscription.
        /// </summary>
        public IObservableCollection<object> BindableSelectedItems {
            get { return (IObservableCollection<object>)GetValue(BindableSelectedItemsProperty); }
            set { SetValue(BindableSelectedItemsProperty, value); }
        }

        /// <summary>
        /// This hides the base SelectionMode with its own property, which defaults to Multiple;
        /// OnPreviewKeyDown reads this one.
        /// </summary>
        public static readonly new DependencyProperty SelectionModeProperty =
            DependencyProperty.Register("SelectionMode", typeof(SelectionMode),
                typeof(WorkspaceDesignerBox), new FrameworkPropertyMetadata(SelectionMode.Multiple));

        /// <summary>
        /// <see cref="SelectionMode.None"/> turns the box's select-all (Ctrl+A) off.
        /// </summary>
        public new SelectionMode SelectionMode {
            get { return (SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }


        // State changed handling
        public override DesignerBoxState State {
            get { return base.State; }
            // Only BaseWorkspaceState values are stored; any other value is ignored and the
            // previous state stays.
            set {
                if (value is BaseWorkspaceState)
                    base.State = value;

            }
        }

        // Changes flags
        private bool m_changesComesFromUI;
        /// <summary>
        /// m_changesComesFromViewModel is true only while updateSelectedItemsFromViewModel applies
        /// the bound list, which is the only window in which OnSelectionChanged accepts a change.
        /// m_changesComesFromUI is true while updateSorting rewrites the bound list, so the
        /// notifications that rewrite raises don't re-run the sync.
        /// </summary>
        private bool m_changesComesFromViewModel;

        #region Loaded / Unloaded

        /// <summary>
        /// Each subscription made here has a matching removal in OnUnloaded, so an unloaded box
        /// stops receiving shell copy/paste events and aggregator messages.
        /// </summary>
        protected override void OnLoaded(object sender, RoutedEventArgs e) {
            base.OnLoaded(sender, e);

            IoC.Get<IEventAggregator>().Subscribe(this);

            var shell = IoC.Get<IShell>();
            shell.OnCopy += shell_OnCopyOnPaste;
            shell.OnPaste += shell_OnPaste;
        }

        /// <summary>
        /// Two realign requests are scheduled, at 300 and 1300 milliseconds; then the selection is
        /// cleared and focus is restored, the same way as for copy.
        /// </summary>
        private void shell_OnPaste(object sender, EventArgsWrapper<IEnumerable<object>> e) {
            //				#PT-5994 #MAINTENANCE 
            // Paste did not refresh selected items. I will call refresh method after same amount of time as when armonia opens for a door script file.
            TaskFactoryExtension.StartOnNextUiCycle(Task.Factory, DesignerBoxLinkedContentControl.RequestRealign, 300);
            TaskFactoryExtension.StartOnNextUiCycle(Task.Factory, DesignerBoxLinkedContentControl.RequestRealign, 1300);
            shell_OnCopyOnPaste(sender, e);
        }

        /// <summary>
        /// Copy and paste both end here. The selection is cleared on the UI thread, and focus
        /// returns to the box 20 milliseconds later.
        /// </summary>
        private void shell_OnCopyOnPaste(object sender, EventArgsWrapper<IEnumerable<object>> e) {
            Execute.OnUIThread(() => {
                // deselect only after this function will return
                UnselectAll();

                TaskFactoryExtension.StartOnNextUiCycle(Task.Factory, () => {
                    // Else shortcuts ctrl+Z and ctrl+C will stay not available
                    Focus();
                }, 20);
            });
        }


        protected override void OnUnloaded(object sender, RoutedEventArgs e) {
            base.OnUnloaded(sender, e);

            IoC.Get<IEventAggregator>().Unsubscribe(this);

            var shell = IoC.Get<IShell>();
            shell.OnCopy -= shell_OnCopyOnPaste;
            shell.OnPaste -= shell_OnPaste;
        }

        #endregion

        #region Items / Selection changes 

        /// <summary>
        /// Every change to the bound list arrives here, including the one raised by updateSorting's
        /// Refresh; the m_changesComesFromUI guard makes that one a no-op.
        /// </summary>
        private void bindableSelectedItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
            updateSelectedItemsFromViewModel();
        }

        /// <summary>
        /// Text search is forced off for every instance: the coerce callback returns false whatever
        /// value is set, so WPF's type-to-select search can't be turned back on.
        /// </summary>
        static WorkspaceDesignerBox() {
            ItemsControl.IsTextSearchEnabledProperty.OverrideMetadata(typeof(WorkspaceDesignerBox),
                new FrameworkPropertyMetadata(false,
                    (d, e) => { },
                    (d, basevalue) => coerceIsTextSearchEnabled(d, basevalue)
                )
            );
        }

        private static object coerceIsTextSearchEnabled(DependencyObject d, object basevalue) {
            return false;
        }

        #region Override

        /// <summary>
        /// Images get the lowest Z-index and notes the next one up, so images sit under notes, and
        /// both sit under items left at the default Z-index of 0.
        /// </summary>
        protected override bool OnItemLoaded(DesignerBoxItem item) {
            bool result = base.OnItemLoaded(item);
            if (item == null)
                return result;

            var innerContent = item.Content as ContentControl;
            if (innerContent == null)
                return result;

            if (innerContent.Content is IImageEntity) {
                Panel.SetZIndex(item, Int32.MinValue);
            }
            else if (innerContent.Content is INoteEntity) {
                Panel.SetZIndex(item, Int32.MinValue + 1);
            }

            return result;
        }

        /// <summary>
        /// Graphic entities other than connection paths get full resize and rotation. When their
        /// size is unset (NaN, meaning Auto), notes default to 100 by 100 and images to 200 by 200.
        /// Notes also drop the aspect-ratio lock so they can be resized freely.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item) {


            base.PrepareContainerForItemOverride(element, item);

            var designerBoxItem = element as DesignerBoxItem;
            if (designerBoxItem == null)
                return;

            var entity = designerBoxItem.InnerContent as IGraphicComponentEntity;
            if (entity == null || entity is DalroVio.Controls.Interfaces.IConnectionPathEntity)
                return; // do not allow resize cable connection

            designerBoxItem.SetValue(DesignerBoxItem.AllowedResizeBehaviourProperty, ResizeBehaviour.All);
            DesignerBoxItem.SetAllowedResizeBehaviour(designerBoxItem, ResizeBehaviour.All);
            designerBoxItem.SetValue(DesignerBoxItem.AllowRotateBehaviourProperty, true);
            DesignerBoxItem.SetAllowedRotateBehaviour(designerBoxItem, true);

            if (entity is INoteEntity) {
                if (double.IsNaN(designerBoxItem.Height))
                    designerBoxItem.Height = 100;

                if (double.IsNaN(designerBoxItem.Width))
                    designerBoxItem.Width = 100;

                DesignerBoxItem.SetLockAspectRatio(designerBoxItem, false);
            }

            if (entity is IImageEntity) {
                if (double.IsNaN(designerBoxItem.Height))
                    designerBoxItem.Height = 200;

                if (double.IsNaN(designerBoxItem.Width))
                    designerBoxItem.Width = 200;
            }
        }

        /// <summary>
        /// Ctrl+C and Ctrl+V are bound to the shared copy and paste commands, with the
        /// SelectedItems collection object captured at construction as their parameter.
        /// </summary>
        public WorkspaceDesignerBox() {
            this.IsTextSearchEnabled = false;
            this.Focusable = true;

            // Prevent macOS component to raise InputMethod exception
            if (OperatingSystem.IsMacOS()) {
                InputMethod.SetIsInputMethodEnabled(this, false);
            }

            Armonia.Common.UICommands.CopyEntity.InputGestures.Add(new KeyGesture(Key.C, ModifierKeys.Control));
            InputBindings.Add(new KeyBinding(Armonia.Common.UICommands.CopyEntity, Key.C, ModifierKeys.Control) { CommandParameter = this.SelectedItems });
            Armonia.Common.UICommands.PasteEntity.InputGestures.Add(new KeyGesture(Key.V, ModifierKeys.Control));
            InputBindings.Add(new KeyBinding(Armonia.Common.UICommands.PasteEntity, Key.V, ModifierKeys.Control) { CommandParameter = this.SelectedItems });
        }

        /// <summary>
        /// Each content control is mapped to its generated container, and only visible containers
        /// are kept. Their bounds are moved into ScrollViewer coordinates and tested against the
        /// viewport rectangle at the origin. With an 800 by 600 viewport, a container spanning y
        /// 700 to 750 misses, while one spanning 550 to 650 overlaps. Without a ScrollViewer the
        /// result is false.
        /// </summary>
        bool isAnyItemInViewport(IEnumerable<ContentControl> items) {
            var containers = items
                .Select(item => ItemContainerGenerator.ContainerFromItem(item) as UIElement)
                .Where(container => container != null && container.IsVisible);

            if (ScrollViewer == null)
                return false;

            var viewport = new Rect(0, 0, ScrollViewer.ViewportWidth, ScrollViewer.ViewportHeight);


            return containers
                .Any(container => viewport.IntersectsWith(
                    container.TransformToAncestor(ScrollViewer).TransformBounds(new Rect(container.RenderSize))));
        }

        /// <summary>
        /// Selects the containers whose Content is reference-equal to an entry of the bound list; a
        /// null list selects nothing. The view-model flag wraps SetSelectedItems because
        /// OnSelectionChanged throws otherwise. If none of the chosen containers is in view, the
        /// first one is scrolled to. Sorting is deferred to the next UI cycle, so it runs after
        /// this flag has been cleared.
        /// </summary>
        private void updateSelectedItemsFromViewModel() {
            if (m_changesComesFromUI)
                return;

            m_changesComesFromViewModel = true;
            var containers = Items.OfType<ContentControl>().Where(item => BindableSelectedItems != null && BindableSelectedItems.Any(bsi => bsi == item.Content)).ToList();
            SetSelectedItems(containers);

            if (containers.Any() && !isAnyItemInViewport(containers)) {
                ScrollIntoView(containers.First());
            }
            TaskFactoryExtension.StartOnNextUiCycle(Task.Factory, updateSorting);
            m_changesComesFromViewModel = false;
        }

        /// <summary>
        /// Runs only when a workspace state asks for a sorted selection. It rebuilds the bound list
        /// in the order SortItems gives the selected containers, with notifications off so items
        /// don't fire one by one. Refresh then notifies once, and m_changesComesFromUI keeps that
        /// notification from re-running the sync. An empty list is not refreshed.
        /// </summary>
        private void updateSorting() {
            if (!(State is BaseWorkspaceState state) || !state.RequireEntitiesSortedSelection || BindableSelectedItems == null)
                return;

            m_changesComesFromUI = true;
            var sortedItems = SelectedItems.OfType<ContentControl>().SortItems(this);
            BindableSelectedItems.IsNotifying = false;
            BindableSelectedItems.RemoveRange(BindableSelectedItems.ToList());
            BindableSelectedItems.AddRange(sortedItems.Select(x => x.Content));
            BindableSelectedItems.IsNotifying = true;
            if (BindableSelectedItems.Count > 0)
                BindableSelectedItems.Refresh();
            m_changesComesFromUI = false;
        }

        private static void onBindableSelctedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var instance = d as WorkspaceDesignerBox;
            if (instance != null)
                instance.OnBindableSelectedItemsChanged(e.OldValue as IObservableCollection<object>, e.NewValue as IObservableCollection<object>);
        }

		#endregion

		#region Selectable

		/// <summary>
		/// Gets all SelectableControl elements that can handle selection changes from Wrokspace Layout
		/// </summary>
		/// <returns>The valid selectable controls.</returns>
		internal IEnumerable<MultiSelectableBorder> GetValidSelectableControls() {
            return this.GetValidSelectableControls(x => true);
        }

        /// <summary>
        /// Gets all SelectableControl elements that can handle selection changes from Wrokspace Layout
        /// </summary>
        /// <returns>The valid selectable controls.</returns>
        internal IEnumerable<MultiSelectableBorder> GetValidSelectableControls(Func<MultiSelectableBorder, bool> isValidSelectionFunc) {
            // A border qualifies only when it is enabled, hit-test visible, selects on left click,
            // has a selection mode other than None, has Visibility exactly Visible, and passes the
            // extra predicate.
            return DalroVio.Windows.VisualTreeHelper.FindChildren<MultiSelectableBorder>(this,
                selectable =>
                    selectable.IsEnabled &&
                    selectable.IsHitTestVisible &&
                    selectable.SelectOnLeftClick &&
                    selectable.SelectionMode != SelectionMode.None &&
                    selectable.Visibility == Visibility.Visible &&
                    isValidSelectionFunc(selectable));
        }

        /// <summary>
        /// Sets each SelectableControl element IsSelected value
        /// </summary>
        /// /// <param name="isValidSelectionFunc">
        /// A function to test each free element for a condition.
        /// </param>
        /// <returns>If at least one element has been selected this returns true, otherwise false.</returns>
        private bool selectSelectableBorder(Func<MultiSelectableBorder, bool> isValidSelectionFunc) {
            // Toggles rather than always selecting. If any qualifying border is unselected, all of
            // them become selected; if all are already selected, all are deselected. For example,
            // with three borders of which two are selected, all three end up selected, and a
            // second call deselects all three. Changes are batched per SelectionHolder through
            // AggregateSelectionChange.
            var selectables = GetValidSelectableControls(isValidSelectionFunc)
                .SortItems(this)
                .ToList();

            bool select = selectables.Any(s => !s.IsSelected);

            foreach (var grouping in selectables.GroupBy(x => x.SelectionHolder)) {
                var selectionHolder = grouping.Key;

                selectionHolder.AggregateSelectionChange = true;
                foreach (var selectable in grouping) {
                    selectable.IsDragSelecting = true;
                    selectable.TrySetIsSelected(select);
                    selectable.IsDragSelecting = false;
                }

                selectionHolder.AggregateSelectionChange = false;
            }

            return selectables.Count > 0;
        }

        /// <summary>
        /// Measures the element's descendant bounds in ItemsPresenter coordinates. With intersect
        /// set, any overlap counts; otherwise the element must lie fully inside. A 100 by 100
        /// element at (50,50) overlaps the bounds (0,0,100,100) but is not contained by them.
        /// </summary>
        private bool isInBounds(Rect bounds, Visual element, bool intersect) {
            var rectangle = element.TransformToAncestor(ItemsPresenter)
                .TransformBounds(System.Windows.Media.VisualTreeHelper.GetDescendantBounds(element));

            return !intersect ? bounds.Contains(rectangle) : bounds.IntersectsWith(rectangle);
        }

        #endregion

        /// <summary>
        /// The old list is detached before it is emptied, so clearing it doesn't re-enter the sync.
        /// The new list is then attached, and the box's selection is resynced from it at once.
        /// </summary>
        protected virtual void OnBindableSelectedItemsChanged(IObservableCollection<object> oldList, IObservableCollection<object> newList) {
            if (oldList != null) {
                oldList.CollectionChanged -= bindableSelectedItems_CollectionChanged;
                oldList.Clear();
            }

            if (newList != null)
                newList.CollectionChanged += bindableSelectedItems_CollectionChanged;

            updateSelectedItemsFromViewModel();
        }

        /// <summary>
        /// A click on empty space clears the selection through the workspace state before base
        /// handling runs.
        /// </summary>
        protected override bool OnEmptySpaceLeftMouseDown(MouseButtonEventArgs e) {
            UnselectAll();
            return base.OnEmptySpaceLeftMouseDown(e);
        }

        /// <summary>
        /// The item is brought to the front before the drag check, whether or not the drag is
        /// allowed. With no workspace state, the drag is allowed without asking base. Otherwise the
        /// state's CanDragItems must agree first, and only then is base asked.
        /// </summary>
        protected override bool OnItemDragBegin(DesignerBoxItem item) {
            OnItemDragBringToFront(item);
            var state = State as BaseWorkspaceState;

            return state == null || state.CanDragItems(this.GetContentFromDesignerBoxItem(item)) && base.OnItemDragBegin(item);
        }

        /* #PT-5392 #MAINTENANCE */
        protected override void OnItemDragBringToFront(DesignerBoxItem item) {
            // overriding default behaviour to put device on front but keeping image behind
            var innerContent = item.Content as ContentControl;
            // Images return early so they keep the low Z-index set in OnItemLoaded.
            if (innerContent != null && innerContent.Content is IImageEntity) {
                return;
            }
            base.OnItemDragBringToFront(item);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e) {


            // Any selection change that doesn't come through updateSelectedItemsFromViewModel
            // throws here instead of reaching base.
            if (!m_changesComesFromViewModel)
                throw new Exception("Selection changes allowed from ViewModel only");
            base.OnSelectionChanged(e);
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue) {

        }

        /// <summary>
        /// Remove and Reset raise the removed event, Add raises the added event, and Replace and
        /// Move raise neither. The items cache is invalidated for every action.
        /// </summary>
        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
            switch (e.Action) {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    RaiseItemsRemovedEvent();
                    break;

                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    RaiseItemsAddedEvent();
                    break;
            }

            InvalidateItemsCache();
        }

        /// <summary>
        /// Gets all items sorted by their position
        /// </summary>
        /// <returns>All designer box items</returns>
        public override IEnumerable<ContentControl> GetSortedItems() {
            return base.GetSortedItems().SortItems(this);
        }

		/// <summary>
		/// Selects all items inside Designerbox which intersects with the given bounds.
		/// </summary>
		/// <param name="bounds">The bounds.</param>
		/// <param name="preserve">if set to <c>true</c> [preserve].</param>
		/// <returns></returns>
		public override bool SelectIntersectingBounds(Rect bounds, bool preserve) {
            // Any border overlapping the bounds counts. Because selectSelectableBorder toggles, a
            // band drawn over borders that are all selected deselects them; SelectWithinBounds
            // does the same but counts only borders fully inside.
            return selectSelectableBorder(slectable => isInBounds(bounds, slectable, true));
        }

        /// <summary>
        /// Automatically selects all DeviceBox Selectables which are within bound.
        /// </summary>
        /// <param name="bounds">The bounds.</param>
        /// <param name="preserve"></param>
        /// <returns></returns>
        public override bool SelectWithinBounds(Rect bounds, bool preserve) {
            return selectSelectableBorder(slectable => isInBounds(bounds, slectable, false));
        }

        public override void ToggleSelection(DesignerBoxItem item) {
        }

        /// <summary>
        /// Finds the items connected to the selected designer items, then toggles the borders whose
        /// enclosing DesignerBoxItem is one of them. Nothing happens when no items are connected.
        /// </summary>
        public override void SelectConnected() {
            var connectedItems = FindConnectedItems(SelectedUIElements.OfType<DesignerBoxItem>().ToList());
            if (connectedItems.Count > 0)
                selectSelectableBorder(x => connectedItems.Contains(DalroVio.Windows.VisualTreeHelper.FindParent<DesignerBoxItem>(x)));
        }

        /// <summary>
        /// Passing only unselected borders makes the toggle always select. When everything is
        /// already selected, the list is empty and nothing changes.
        /// </summary>
        public override void SelectAll() {
            selectSelectableBorder(control => {
                return !control.IsSelected;
            });
        }

        /// <summary>
        /// The selection is cleared through the workspace state, and only when that state allows
        /// unassigning.
        /// </summary>
        public override void UnselectAll() {
            var state = (BaseWorkspaceState)State;

            if (state.CanUnassign())
                state.ClearSelectedItems();
        }

        /// <summary>
        /// Keys typed into text or password boxes go straight to base handling. Otherwise Escape
        /// clears the selection. Ctrl with A, Oem2 or Divide selects all, but only when Control is
        /// the sole modifier and SelectionMode isn't None. Navigation keys, Tab, Enter, Space and
        /// Oem5 are marked handled so later handlers that skip handled input ignore them. Base
        /// handling still runs afterwards.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e) {
            if ((e.OriginalSource is System.Windows.Controls.Primitives.TextBoxBase) || (e.OriginalSource is PasswordBox)) {
                base.OnPreviewKeyDown(e);
                return;
            }

            switch (e.Key) {
                case Key.Escape:
                    UnselectAll();
                    e.Handled = true;
                    break;

                case Key.A:
                case Key.Oem2:
                case Key.Divide:
                    if (DalroVio.Windows.Input.Keyboard.Modifiers == ModifierKeys.Control && SelectionMode != SelectionMode.None) {
                        SelectAll();
                        e.Handled = true;
                    }

                    break;
                case Key.Left:
                case Key.Up:
                case Key.Right:
                case Key.Down:
                case Key.PageUp:
                case Key.PageDown:
                case Key.End:
                case Key.Home:
                case Key.Tab:
                case Key.Enter:
                case Key.Space:
                case Key.Oem5:
                    e.Handled = true;
                    break;
            }
            base.OnPreviewKeyDown(e);

        }

		#region IHandle

		/// <summary>
		/// The two known message names reset the workspace or its automatic positioning; any other
		/// string is ignored.
		/// </summary>
		public void Handle(string message) {
			switch (message) {
                case "WorkspaceReset":
                    this.Reset();
                    return;

                case "WorkspaceResetAutoPositioning":
                    this.ResetAutomaticPositioning();
                    return;
            }
        }

        #endregion

		#endregion
	}
}
