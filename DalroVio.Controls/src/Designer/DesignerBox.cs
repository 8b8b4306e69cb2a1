namespace DalroVio.Controls.Designer
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;
    using DalroVio.Controls.Designer.Events.DesignerBox;
    using DalroVio.Controls.Designer.Resize;
    using VisualTreeHelper = DalroVio.Windows.VisualTreeHelper;

    /// <summary>
    /// Designer surface: a list whose items (<see cref="DesignerBoxItem"/>) are placed freely on a
    /// <see cref="DesignerCanvas"/>. Mouse work is done by the active tool of its <see cref="ToolsManager"/>
    /// (the arrow tool by default); moving, resizing, ordering and aligning the selection are routed
    /// commands the box handles.
    /// </summary>
    public class DesignerBox : ListBox
    {
        #region Routed events

        public static readonly RoutedEvent ItemClickedEvent = EventManager.RegisterRoutedEvent(
            "ItemClicked", RoutingStrategy.Bubble, typeof(MouseButtonEventHandler), typeof(DesignerBox));

        public static readonly RoutedEvent ItemDragBeginEvent = EventManager.RegisterRoutedEvent(
            "ItemDragBegin", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DesignerBox));

        public static readonly RoutedEvent ItemDragEndEvent = EventManager.RegisterRoutedEvent(
            "ItemDragEnd", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DesignerBox));

        public static readonly RoutedEvent ItemLoadedEvent = EventManager.RegisterRoutedEvent(
            "ItemLoaded", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DesignerBox));

        public static readonly RoutedEvent ItemsAddedEvent = EventManager.RegisterRoutedEvent(
            "ItemsAdded", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DesignerBox));

        public static readonly RoutedEvent ItemsRemovedEvent = EventManager.RegisterRoutedEvent(
            "ItemsRemoved", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DesignerBox));

        public static readonly RoutedEvent StateChangedEvent = EventManager.RegisterRoutedEvent(
            "StateChanged", RoutingStrategy.Bubble, typeof(EventHandler<StateChangedEventArgs>), typeof(DesignerBox));

        public static readonly RoutedEvent EmptySpaceMouseDownEvent = EventManager.RegisterRoutedEvent(
            "EmptySpaceMouseDown", RoutingStrategy.Bubble, typeof(EventHandler<EmptySpaceMouseDownEventArgs>), typeof(DesignerBox));

        public event MouseButtonEventHandler ItemClicked
        {
            add { AddHandler(ItemClickedEvent, value); }
            remove { RemoveHandler(ItemClickedEvent, value); }
        }

        public event RoutedEventHandler ItemDragBegin
        {
            add { AddHandler(ItemDragBeginEvent, value); }
            remove { RemoveHandler(ItemDragBeginEvent, value); }
        }

        public event RoutedEventHandler ItemDragEnd
        {
            add { AddHandler(ItemDragEndEvent, value); }
            remove { RemoveHandler(ItemDragEndEvent, value); }
        }

        public event RoutedEventHandler ItemLoaded
        {
            add { AddHandler(ItemLoadedEvent, value); }
            remove { RemoveHandler(ItemLoadedEvent, value); }
        }

        public event RoutedEventHandler ItemsAdded
        {
            add { AddHandler(ItemsAddedEvent, value); }
            remove { RemoveHandler(ItemsAddedEvent, value); }
        }

        public event RoutedEventHandler ItemsRemoved
        {
            add { AddHandler(ItemsRemovedEvent, value); }
            remove { RemoveHandler(ItemsRemovedEvent, value); }
        }

        public event EventHandler<StateChangedEventArgs> StateChanged
        {
            add { AddHandler(StateChangedEvent, value); }
            remove { RemoveHandler(StateChangedEvent, value); }
        }

        public event EventHandler<EmptySpaceMouseDownEventArgs> EmptySpaceMouseDown
        {
            add { AddHandler(EmptySpaceMouseDownEvent, value); }
            remove { RemoveHandler(EmptySpaceMouseDownEvent, value); }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Moves the unlocked selected items by the <see cref="Vector"/> parameter.
        /// </summary>
        public static readonly RoutedCommand MoveBy = new RoutedCommand("MoveBy", typeof(DesignerBox));

        public static readonly RoutedCommand ResizeBegin = new RoutedCommand("ResizeBegin", typeof(DesignerBox));

        /// <summary>
        /// Resizes the selection prepared by <see cref="ResizeBegin"/> by the <see cref="ResizeData"/> parameter.
        /// </summary>
        public static readonly RoutedCommand Resize = new RoutedCommand("Resize", typeof(DesignerBox));

        public static readonly RoutedCommand ResizeEnd = new RoutedCommand("ResizeEnd", typeof(DesignerBox));

        public static readonly RoutedCommand BringToFront = new RoutedCommand("BringToFront", typeof(DesignerBox));

        public static readonly RoutedCommand SendToBack = new RoutedCommand("SendToBack", typeof(DesignerBox));

        public static readonly RoutedCommand BringForward = new RoutedCommand("BringForward", typeof(DesignerBox));

        public static readonly RoutedCommand SendBackward = new RoutedCommand("SendBackward", typeof(DesignerBox));

        public static readonly RoutedCommand AlignLeft = new RoutedCommand("AlignLeft", typeof(DesignerBox));

        public static readonly RoutedCommand AlignRight = new RoutedCommand("AlignRight", typeof(DesignerBox));

        public static readonly RoutedCommand AlignTop = new RoutedCommand("AlignTop", typeof(DesignerBox));

        public static readonly RoutedCommand AlignBottom = new RoutedCommand("AlignBottom", typeof(DesignerBox));

        public static readonly RoutedCommand AlignCentersHorizontally = new RoutedCommand("AlignCentersHorizontally", typeof(DesignerBox));

        public static readonly RoutedCommand AlignCentersVertically = new RoutedCommand("AlignCentersVertically", typeof(DesignerBox));

        public static readonly RoutedCommand DistributeHorizontally = new RoutedCommand("DistributeHorizontally", typeof(DesignerBox));

        public static readonly RoutedCommand DistributeVertically = new RoutedCommand("DistributeVertically", typeof(DesignerBox));

        #endregion

        #region Dependency properties

        /// <summary>
        /// Id of the group (for example a rack) an item belongs to; empty when it belongs to none.
        /// </summary>
        public static readonly DependencyProperty GroupIDProperty = DependencyProperty.RegisterAttached(
            "GroupID", typeof(string), typeof(DesignerBox), new FrameworkPropertyMetadata(string.Empty));

        public static readonly DependencyProperty ZoomProperty = DependencyProperty.Register(
            "Zoom", typeof(double), typeof(DesignerBox),
            new FrameworkPropertyMetadata(1.0, OnZoomChanged, CoerceZoom));

        public static readonly DependencyProperty MinZoomProperty = DependencyProperty.Register(
            "MinZoom", typeof(double), typeof(DesignerBox), new FrameworkPropertyMetadata(0.1));

        public static readonly DependencyProperty MaxZoomProperty = DependencyProperty.Register(
            "MaxZoom", typeof(double), typeof(DesignerBox), new FrameworkPropertyMetadata(10.0));

        #endregion

        private const double AutoScrollMargin = 20.0;
        private const double AutoScrollStep = 10.0;

        private DesignerBoxState m_State = DesignerBoxState.Default;
        private ItemsPresenter m_ItemsPresenter;
        private ScrollViewer m_ScrollViewer;
        private DispatcherTimer m_ScrollTimer;
        private List<ResizeReadyElement> m_ResizeElements = new List<ResizeReadyElement>();
        private List<DesignerBoxItem> m_ItemsCache;

        static DesignerBox()
        {
            ItemsPanelProperty.OverrideMetadata(typeof(DesignerBox),
                new FrameworkPropertyMetadata(new ItemsPanelTemplate(new FrameworkElementFactory(typeof(DesignerCanvas)))));
            SelectionModeProperty.OverrideMetadata(typeof(DesignerBox), new FrameworkPropertyMetadata(SelectionMode.Extended));

            foreach (var binding in new[]
            {
                new CommandBinding(MoveBy, (s, e) => ((DesignerBox)s).OnMoveByExecuted(e), OnCanExecuteAlways),
                new CommandBinding(ResizeBegin, (s, e) => ((DesignerBox)s).OnResizeBeginExecuted(e), OnCanExecuteAlways),
                new CommandBinding(Resize, (s, e) => ((DesignerBox)s).OnResizeExecuted(e), OnCanExecuteAlways),
                new CommandBinding(ResizeEnd, (s, e) => ((DesignerBox)s).OnResizeEndExecuted(e), OnCanExecuteAlways),
            })
            {
                CommandManager.RegisterClassCommandBinding(typeof(DesignerBox), binding);
            }

            // Ordering and aligning also come from ribbons and drop handlers that target the main window
            // with the item as parameter, so they are bound on windows too and find the box from the item.
            foreach (var command in new[] { BringToFront, SendToBack, BringForward, SendBackward, AlignLeft, AlignRight, AlignTop, AlignBottom,
                                            AlignCentersHorizontally, AlignCentersVertically, DistributeHorizontally, DistributeVertically })
            {
                CommandManager.RegisterClassCommandBinding(typeof(DesignerBox), new CommandBinding(command, OnArrangeExecuted, OnCanArrange));
                CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(command, OnArrangeExecuted, OnCanArrange));
            }
        }

        public DesignerBox()
        {
            Loaded += (s, e) => OnLoaded(s, e);
            Unloaded += (s, e) => OnUnloaded(s, e);
            AddHandler(ItemLoadedEvent, new RoutedEventHandler((s, e) =>
            {
                var item = e.OriginalSource as DesignerBoxItem;
                if (item != null)
                {
                    OnItemLoaded(item);
                }
            }));
            ToolsManager.SetManager(this, ToolsManager.Default);
            ItemContainerGenerator.StatusChanged += (s, e) => InvalidateItemsCache();
        }

        #region Properties

        /// <summary>
        /// What the items may do now (move, drag, group edit...).
        /// </summary>
        public virtual DesignerBoxState State
        {
            get { return m_State; }
            set
            {
                var newValue = value ?? DesignerBoxState.Default;
                var oldValue = m_State;
                if (ReferenceEquals(oldValue, newValue))
                {
                    return;
                }

                m_State = newValue;
                RaiseEvent(new StateChangedEventArgs(StateChangedEvent, this, oldValue, newValue));
            }
        }

        /// <summary>
        /// Zoom factor of the canvas, 1 being 100 %; kept between <see cref="MinZoom"/> and <see cref="MaxZoom"/>.
        /// </summary>
        public double Zoom
        {
            get { return (double)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }

        public double MinZoom
        {
            get { return (double)GetValue(MinZoomProperty); }
            set { SetValue(MinZoomProperty, value); }
        }

        public double MaxZoom
        {
            get { return (double)GetValue(MaxZoomProperty); }
            set { SetValue(MaxZoomProperty, value); }
        }

        /// <summary>
        /// The presenter of the items in the template; null before the template is applied.
        /// </summary>
        public ItemsPresenter ItemsPresenter
        {
            get
            {
                if (m_ItemsPresenter == null)
                {
                    m_ItemsPresenter = VisualTreeHelper.FindChild<ItemsPresenter>(this);
                    ApplyZoom();
                }
                return m_ItemsPresenter;
            }
        }

        /// <summary>
        /// The scroll viewer of the template; null before the template is applied.
        /// </summary>
        public ScrollViewer ScrollViewer
        {
            get
            {
                if (m_ScrollViewer == null)
                {
                    m_ScrollViewer = VisualTreeHelper.FindChild<ScrollViewer>(this);
                }
                return m_ScrollViewer;
            }
        }

        #endregion

        #region Attached properties

        public static string GetGroupID(DependencyObject obj)
        {
            return (string)obj.GetValue(GroupIDProperty);
        }

        public static void SetGroupID(DependencyObject obj, string value)
        {
            obj.SetValue(GroupIDProperty, value);
        }

        #endregion

        #region Containers

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new DesignerBoxItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is DesignerBoxItem;
        }

        /// <summary>
        /// The position of <paramref name="point"/> (in the element's coordinates) in this designer; with
        /// <paramref name="removeZoom"/> and <paramref name="removeScroll"/> the zoom and the scroll offset are taken out,
        /// which gives the position on the canvas.
        /// </summary>
        public Point GetElementPosition(UIElement element, Point point, bool removeZoom = true, bool removeScroll = true)
        {
            var position = element.TranslatePoint(point, this);
            if (removeScroll && m_ScrollViewer != null)
            {
                position = new Point(position.X + m_ScrollViewer.HorizontalOffset, position.Y + m_ScrollViewer.VerticalOffset);
            }
            if (removeZoom && Zoom > 0)
            {
                position = new Point(position.X / Zoom, position.Y / Zoom);
            }
            return position;
        }

        /// <summary>
        /// Where a new item goes when nothing stored its position: below every item already placed.
        /// </summary>
        protected Point GetPositionPoint(DesignerBoxItem item)
        {
            double bottom = 0;
            foreach (var other in GetContainers())
            {
                if (ReferenceEquals(other, item))
                {
                    continue;
                }

                var top = DesignerCanvas.GetTop(other);
                if (!double.IsNaN(top))
                {
                    bottom = Math.Max(bottom, top + other.ActualHeight);
                }
            }
            return new Point(0, bottom);
        }

        /// <summary>
        /// The item containers in reading order: top to bottom, then left to right.
        /// </summary>
        public virtual IEnumerable<ContentControl> GetSortedItems()
        {
            return GetContainers()
                .OrderBy(item => Coordinate(DesignerCanvas.GetTop(item)))
                .ThenBy(item => Coordinate(DesignerCanvas.GetLeft(item)))
                .ToList();
        }

        private IEnumerable<DesignerBoxItem> GetContainers()
        {
            if (m_ItemsCache == null)
            {
                var containers = new List<DesignerBoxItem>();
                foreach (var item in Items)
                {
                    var container = ItemContainerGenerator.ContainerFromItem(item) as DesignerBoxItem;
                    if (container != null)
                    {
                        containers.Add(container);
                    }
                }
                m_ItemsCache = containers;
            }
            return m_ItemsCache;
        }

        /// <summary>
        /// Drops the cached item containers; they are looked up again on the next use (items changed, containers
        /// generated).
        /// </summary>
        protected void InvalidateItemsCache()
        {
            m_ItemsCache = null;
        }

        private IEnumerable<DesignerBoxItem> GetSelectedContainers()
        {
            foreach (var item in SelectedItems.Cast<object>().ToList())
            {
                var container = ItemContainerGenerator.ContainerFromItem(item) as DesignerBoxItem;
                if (container != null)
                {
                    yield return container;
                }
            }
        }

        private static double Coordinate(double value)
        {
            return double.IsNaN(value) ? 0 : value;
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            InvalidateItemsCache();

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    RaiseItemsAddedEvent();
                    break;
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Reset:
                    RaiseItemsRemovedEvent();
                    break;
                case NotifyCollectionChangedAction.Replace:
                    RaiseItemsRemovedEvent();
                    RaiseItemsAddedEvent();
                    break;
            }
        }

        protected void RaiseItemsAddedEvent()
        {
            RaiseEvent(new RoutedEventArgs(ItemsAddedEvent, this));
        }

        protected void RaiseItemsRemovedEvent()
        {
            RaiseEvent(new RoutedEventArgs(ItemsRemovedEvent, this));
        }

        #endregion

        #region Hooks

        protected virtual void OnLoaded(object sender, RoutedEventArgs e)
        {
            ApplyZoom();
        }

        protected virtual void OnUnloaded(object sender, RoutedEventArgs e)
        {
            StopTimerScrollBar();
        }

        /// <summary>
        /// Called when an item container has loaded; returns true when the item was handled.
        /// </summary>
        protected virtual bool OnItemLoaded(DesignerBoxItem item)
        {
            return item != null;
        }

        /// <summary>
        /// Called before an item drag starts; returning false cancels it. The dragged item comes to the front.
        /// </summary>
        protected virtual bool OnItemDragBegin(DesignerBoxItem item)
        {
            if (!State.CanMove(item))
            {
                return false;
            }

            OnItemDragBringToFront(item);
            return true;
        }

        /// <summary>
        /// Puts the dragged item above every other item.
        /// </summary>
        protected virtual void OnItemDragBringToFront(DesignerBoxItem item)
        {
            var others = GetContainers().Where(other => !ReferenceEquals(other, item)).ToList();
            var top = others.Count == 0 ? 0 : others.Max(other => Panel.GetZIndex(other)) + 1;
            if (Panel.GetZIndex(item) < top)
            {
                Panel.SetZIndex(item, top);
            }
        }

        /// <summary>
        /// Called for a left click on empty space; returns true when it was handled.
        /// </summary>
        protected virtual bool OnEmptySpaceLeftMouseDown(MouseButtonEventArgs e)
        {
            return false;
        }

        internal bool _CanBeginItemDrag(DesignerBoxItem item)
        {
            return OnItemDragBegin(item);
        }

        /// <summary>
        /// Tells the box the mouse went down on empty space (or on an item that behaves as such).
        /// </summary>
        internal void _NotifyEmptySpaceClicked(MouseButtonEventArgs e, bool fromItem)
        {
            RaiseEvent(new EmptySpaceMouseDownEventArgs(EmptySpaceMouseDownEvent, this, e));

            if (e.ChangedButton == MouseButton.Left)
            {
                OnEmptySpaceLeftMouseDown(e);
            }
        }

        #endregion

        #region Selection

        /// <summary>
        /// Click selection: with Ctrl or Shift the item's selection toggles; otherwise an unselected item
        /// becomes the only selected one and a selected item stays selected, so a group can be dragged.
        /// </summary>
        public virtual void ToggleSelection(DesignerBoxItem item)
        {
            var content = ItemContainerGenerator.ItemFromContainer(item);
            if (content == DependencyProperty.UnsetValue)
            {
                return;
            }

            var modifiers = Keyboard.Modifiers;
            if (SelectionMode != SelectionMode.Single &&
                (modifiers == ModifierKeys.Control || modifiers == ModifierKeys.Shift))
            {
                item.IsSelected = !item.IsSelected;
                return;
            }

            if (!item.IsSelected)
            {
                if (SelectionMode == SelectionMode.Single)
                {
                    SelectedItem = content;
                }
                else
                {
                    UnselectAll();
                    SelectedItems.Add(content);
                }
            }
        }

        /// <summary>
        /// Selects the items lying wholly inside <paramref name="bounds"/> (presenter coordinates).
        /// Returns true when the selection changed.
        /// </summary>
        public virtual bool SelectWithinBounds(Rect bounds, bool preserve)
        {
            return SelectByBounds(bounds, preserve, (itemBounds) => bounds.Contains(itemBounds));
        }

        /// <summary>
        /// Selects the items touching <paramref name="bounds"/> (presenter coordinates). Returns true
        /// when the selection changed.
        /// </summary>
        public virtual bool SelectIntersectingBounds(Rect bounds, bool preserve)
        {
            return SelectByBounds(bounds, preserve, (itemBounds) => bounds.IntersectsWith(itemBounds));
        }

        private bool SelectByBounds(Rect bounds, bool preserve, Func<Rect, bool> matches)
        {
            var presenter = ItemsPresenter;
            if (presenter == null)
            {
                return false;
            }

            var before = SelectedItems.Cast<object>().ToList();
            var toSelect = new List<object>();

            foreach (var item in Items)
            {
                var container = ItemContainerGenerator.ContainerFromItem(item) as DesignerBoxItem;
                if (container == null || !container.IsVisible || !presenter.IsAncestorOf(container))
                {
                    continue;
                }

                var itemBounds = container.TransformToAncestor(presenter).TransformBounds(new Rect(container.RenderSize));
                if (matches(itemBounds))
                {
                    toSelect.Add(item);
                }
            }

            if (!preserve)
            {
                UnselectAll();
            }

            foreach (var item in toSelect)
            {
                if (!SelectedItems.Contains(item))
                {
                    SelectedItems.Add(item);
                }
            }

            var after = SelectedItems.Cast<object>().ToList();
            return before.Count != after.Count || before.Except(after).Any();
        }

        public new virtual void SelectAll()
        {
            base.SelectAll();
        }

        public new virtual void UnselectAll()
        {
            base.UnselectAll();
        }

        /// <summary>
        /// The containers of the selected items.
        /// </summary>
        public IEnumerable<UIElement> SelectedUIElements
        {
            get { return GetSelectedContainers().ToList(); }
        }

        /// <summary>
        /// The containers connected to <paramref name="items"/>: those sharing a group (<see cref="GroupIDProperty"/>)
        /// with one of them, the given ones left out.
        /// </summary>
        public List<DesignerBoxItem> FindConnectedItems(List<DesignerBoxItem> items)
        {
            var groupIds = new HashSet<string>(items.Select(GetGroupID).Where(id => !string.IsNullOrEmpty(id)));
            return GetContainers()
                .Where(container => !items.Contains(container) && groupIds.Contains(GetGroupID(container)))
                .ToList();
        }

        /// <summary>
        /// Adds the items connected to the selected ones to the selection.
        /// </summary>
        public virtual void SelectConnected()
        {
            foreach (var container in FindConnectedItems(SelectedUIElements.OfType<DesignerBoxItem>().ToList()))
            {
                var item = ItemContainerGenerator.ItemFromContainer(container);
                if (item != DependencyProperty.UnsetValue && !SelectedItems.Contains(item))
                {
                    SelectedItems.Add(item);
                }
            }
        }

        /// <summary>
        /// Back to the first view: zoom 100 %, scrolled to the top left corner.
        /// </summary>
        public void Reset()
        {
            Zoom = 1.0;
            if (m_ScrollViewer != null)
            {
                m_ScrollViewer.ScrollToHome();
            }
            InvalidateItemsCache();
        }

        /// <summary>
        /// Places again, one below the other, the items that hold no valid stored position.
        /// </summary>
        public void ResetAutomaticPositioning()
        {
            var unplaced = GetContainers()
                .Where(container => !(container.DataContext is DesignerCanvas.IPositionAware positionAware && positionAware.IsPositionValid))
                .ToList();
            foreach (var container in unplaced)
            {
                DesignerCanvas.SetTop(container, double.NaN);
                DesignerCanvas.SetLeft(container, double.NaN);
            }
            foreach (var container in unplaced)
            {
                var position = GetPositionPoint(container);
                DesignerCanvas.SetTop(container, position.Y);
                DesignerCanvas.SetLeft(container, position.X);
            }
        }

        #endregion

        #region Zoom and scrolling

        private static object CoerceZoom(DependencyObject d, object baseValue)
        {
            var box = (DesignerBox)d;
            var zoom = (double)baseValue;
            if (double.IsNaN(zoom) || zoom <= 0)
            {
                return box.Zoom;
            }
            return Math.Max(box.MinZoom, Math.Min(box.MaxZoom, zoom));
        }

        private static void OnZoomChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DesignerBox)d).ApplyZoom();
        }

        private void ApplyZoom()
        {
            var presenter = m_ItemsPresenter;
            if (presenter == null)
            {
                return;
            }

            var scale = presenter.LayoutTransform as ScaleTransform;
            if (scale == null || scale.IsFrozen)
            {
                presenter.LayoutTransform = scale = new ScaleTransform();
            }
            scale.ScaleX = Zoom;
            scale.ScaleY = Zoom;
        }

        /// <summary>
        /// Scrolls the view by <paramref name="delta"/>. While panning the view may not go past the content;
        /// otherwise (pan and resize) the canvas grows with the scroll.
        /// </summary>
        internal void _Pan(Vector delta, bool panning)
        {
            var scrollViewer = ScrollViewer;
            if (scrollViewer == null)
            {
                return;
            }

            var horizontal = scrollViewer.HorizontalOffset + delta.X;
            var vertical = scrollViewer.VerticalOffset + delta.Y;

            if (panning)
            {
                horizontal = Math.Max(0, Math.Min(horizontal, scrollViewer.ScrollableWidth));
                vertical = Math.Max(0, Math.Min(vertical, scrollViewer.ScrollableHeight));
            }
            else
            {
                var canvas = VisualTreeHelper.FindChild<DesignerCanvas>(this);
                if (canvas != null)
                {
                    canvas.MinWidth = Math.Max(canvas.MinWidth, horizontal + scrollViewer.ViewportWidth);
                    canvas.MinHeight = Math.Max(canvas.MinHeight, vertical + scrollViewer.ViewportHeight);
                    scrollViewer.UpdateLayout();
                }
                horizontal = Math.Max(0, horizontal);
                vertical = Math.Max(0, vertical);
            }

            scrollViewer.ScrollToHorizontalOffset(horizontal);
            scrollViewer.ScrollToVerticalOffset(vertical);
        }

        /// <summary>
        /// Starts scrolling the view while the left button is held with the pointer near or past the
        /// edges of the viewport, as when a rubber band is drawn; it stops on its own once the button is up.
        /// </summary>
        public void StartTimerScrollBar()
        {
            if (m_ScrollTimer == null)
            {
                m_ScrollTimer = new DispatcherTimer(TimeSpan.FromMilliseconds(50), DispatcherPriority.Input, OnScrollTimerTick, Dispatcher);
            }

            if (!m_ScrollTimer.IsEnabled)
            {
                m_ScrollTimer.Start();
            }
        }

        private void StopTimerScrollBar()
        {
            if (m_ScrollTimer != null)
            {
                m_ScrollTimer.Stop();
            }
        }

        private void OnScrollTimerTick(object sender, EventArgs e)
        {
            var scrollViewer = ScrollViewer;
            if (scrollViewer == null || Mouse.LeftButton != MouseButtonState.Pressed)
            {
                StopTimerScrollBar();
                return;
            }

            var position = Mouse.GetPosition(scrollViewer);
            var delta = new Vector();

            if (position.X < AutoScrollMargin)
            {
                delta.X = -AutoScrollStep;
            }
            else if (position.X > scrollViewer.ViewportWidth - AutoScrollMargin)
            {
                delta.X = AutoScrollStep;
            }

            if (position.Y < AutoScrollMargin)
            {
                delta.Y = -AutoScrollStep;
            }
            else if (position.Y > scrollViewer.ViewportHeight - AutoScrollMargin)
            {
                delta.Y = AutoScrollStep;
            }

            if (delta.LengthSquared > 0)
            {
                _Pan(delta, true);
            }
        }

        #endregion

        #region Command handlers

        private static void OnCanExecuteAlways(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void OnMoveByExecuted(ExecutedRoutedEventArgs e)
        {
            if (!(e.Parameter is Vector))
            {
                return;
            }

            var offset = (Vector)e.Parameter;
            foreach (var item in GetSelectedContainers())
            {
                if (item.IsLocked || !State.CanMove(item))
                {
                    continue;
                }

                DesignerCanvas.SetLeft(item, Coordinate(DesignerCanvas.GetLeft(item)) + offset.X);
                DesignerCanvas.SetTop(item, Coordinate(DesignerCanvas.GetTop(item)) + offset.Y);
            }

            e.Handled = true;
        }

        /// <summary>
        /// Whether the lock of the selected items may be toggled; derived boxes that manage the lock themselves
        /// return false.
        /// </summary>
        protected virtual bool CanToggleLockOnSelection()
        {
            return true;
        }

        private void OnResizeBeginExecuted(ExecutedRoutedEventArgs e)
        {
            m_ResizeElements = ResizeHelper.Prepare(GetSelectedContainers().Cast<FrameworkElement>().ToList());
            e.Handled = true;
        }

        private void OnResizeExecuted(ExecutedRoutedEventArgs e)
        {
            var data = e.Parameter as DalroVio.Controls.Designer.Resize.ResizeData;
            if (data != null && m_ResizeElements.Count > 0)
            {
                ResizeHelper.Resize(m_ResizeElements, data);
            }
            e.Handled = true;
        }

        private void OnResizeEndExecuted(ExecutedRoutedEventArgs e)
        {
            ResizeHelper.Finalize(m_ResizeElements);
            e.Handled = true;
        }

        private static DesignerBox FindTargetBox(object sender, object parameter)
        {
            var box = sender as DesignerBox;
            if (box != null)
            {
                return box;
            }

            var element = parameter as DependencyObject;
            return element == null ? null : (element as DesignerBox ?? VisualTreeHelper.FindParent<DesignerBox>(element));
        }

        /// <summary>
        /// The items an arrange command works on: the container of the item given as parameter, else the
        /// selected items.
        /// </summary>
        private List<DesignerBoxItem> GetArrangeTargets(object parameter)
        {
            var element = parameter as DependencyObject;
            if (element != null && !(element is DesignerBox))
            {
                var container = element as DesignerBoxItem
                                ?? ItemContainerGenerator.ContainerFromItem(element) as DesignerBoxItem
                                ?? VisualTreeHelper.FindParent<DesignerBoxItem>(element);
                if (container != null)
                {
                    return new List<DesignerBoxItem> { container };
                }
            }

            return GetSelectedContainers().ToList();
        }

        private static void OnCanArrange(object sender, CanExecuteRoutedEventArgs e)
        {
            var box = FindTargetBox(sender, e.Parameter);
            if (box == null)
            {
                return;
            }

            var count = box.GetArrangeTargets(e.Parameter).Count;
            var command = e.Command;
            e.CanExecute = command == DistributeHorizontally || command == DistributeVertically
                ? count > 2
                : command == BringToFront || command == SendToBack || command == BringForward || command == SendBackward
                    ? count > 0
                    : count > 1;
            e.Handled = true;
        }

        private static void OnArrangeExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var box = FindTargetBox(sender, e.Parameter);
            if (box == null)
            {
                return;
            }

            var targets = box.GetArrangeTargets(e.Parameter);
            if (targets.Count == 0)
            {
                return;
            }

            var command = e.Command;
            if (command == BringToFront || command == SendToBack || command == BringForward || command == SendBackward)
            {
                box.Reorder(targets, command);
            }
            else
            {
                Align(targets.Where(item => !item.IsLocked).ToList(), command);
            }

            e.Handled = true;
        }

        /// <summary>
        /// Renumbers the Z order of every item so the targets move to the front or back, or one step.
        /// </summary>
        private void Reorder(List<DesignerBoxItem> targets, ICommand command)
        {
            var ordered = GetContainers().OrderBy(Panel.GetZIndex).ToList();

            if (command == BringToFront)
            {
                ordered = ordered.Except(targets).Concat(ordered.Intersect(targets)).ToList();
            }
            else if (command == SendToBack)
            {
                ordered = ordered.Intersect(targets).Concat(ordered.Except(targets)).ToList();
            }
            else if (command == BringForward)
            {
                for (var i = ordered.Count - 2; i >= 0; i--)
                {
                    if (targets.Contains(ordered[i]) && !targets.Contains(ordered[i + 1]))
                    {
                        var swap = ordered[i];
                        ordered[i] = ordered[i + 1];
                        ordered[i + 1] = swap;
                    }
                }
            }
            else
            {
                for (var i = 1; i < ordered.Count; i++)
                {
                    if (targets.Contains(ordered[i]) && !targets.Contains(ordered[i - 1]))
                    {
                        var swap = ordered[i];
                        ordered[i] = ordered[i - 1];
                        ordered[i - 1] = swap;
                    }
                }
            }

            for (var i = 0; i < ordered.Count; i++)
            {
                Panel.SetZIndex(ordered[i], i);
                var zIndexAware = ordered[i].DataContext as DesignerBoxItem.IZIndexAware;
                if (zIndexAware != null)
                {
                    zIndexAware.ZIndex = i;
                    zIndexAware.IsZIndexValid = true;
                }
            }
        }

        private static void Align(List<DesignerBoxItem> items, ICommand command)
        {
            if (items.Count < 2)
            {
                return;
            }

            var lefts = items.Select(item => Coordinate(DesignerCanvas.GetLeft(item))).ToList();
            var tops = items.Select(item => Coordinate(DesignerCanvas.GetTop(item))).ToList();

            if (command == AlignLeft)
            {
                var left = lefts.Min();
                items.ForEach(item => DesignerCanvas.SetLeft(item, left));
            }
            else if (command == AlignRight)
            {
                var right = items.Select((item, i) => lefts[i] + item.ActualWidth).Max();
                items.ForEach(item => DesignerCanvas.SetLeft(item, right - item.ActualWidth));
            }
            else if (command == AlignTop)
            {
                var top = tops.Min();
                items.ForEach(item => DesignerCanvas.SetTop(item, top));
            }
            else if (command == AlignBottom)
            {
                var bottom = items.Select((item, i) => tops[i] + item.ActualHeight).Max();
                items.ForEach(item => DesignerCanvas.SetTop(item, bottom - item.ActualHeight));
            }
            else if (command == AlignCentersHorizontally)
            {
                var center = items.Select((item, i) => lefts[i] + item.ActualWidth / 2).Average();
                items.ForEach(item => DesignerCanvas.SetLeft(item, center - item.ActualWidth / 2));
            }
            else if (command == AlignCentersVertically)
            {
                var center = items.Select((item, i) => tops[i] + item.ActualHeight / 2).Average();
                items.ForEach(item => DesignerCanvas.SetTop(item, center - item.ActualHeight / 2));
            }
            else if (command == DistributeHorizontally && items.Count > 2)
            {
                var sorted = items.OrderBy(item => Coordinate(DesignerCanvas.GetLeft(item))).ToList();
                var first = Coordinate(DesignerCanvas.GetLeft(sorted[0]));
                var last = sorted[sorted.Count - 1];
                var gap = (Coordinate(DesignerCanvas.GetLeft(last)) + last.ActualWidth - first - sorted.Sum(item => item.ActualWidth)) / (sorted.Count - 1);
                var x = first;
                foreach (var item in sorted)
                {
                    DesignerCanvas.SetLeft(item, x);
                    x += item.ActualWidth + gap;
                }
            }
            else if (command == DistributeVertically && items.Count > 2)
            {
                var sorted = items.OrderBy(item => Coordinate(DesignerCanvas.GetTop(item))).ToList();
                var first = Coordinate(DesignerCanvas.GetTop(sorted[0]));
                var last = sorted[sorted.Count - 1];
                var gap = (Coordinate(DesignerCanvas.GetTop(last)) + last.ActualHeight - first - sorted.Sum(item => item.ActualHeight)) / (sorted.Count - 1);
                var y = first;
                foreach (var item in sorted)
                {
                    DesignerCanvas.SetTop(item, y);
                    y += item.ActualHeight + gap;
                }
            }
        }

        #endregion
    }
}
