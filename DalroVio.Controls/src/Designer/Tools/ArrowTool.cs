/*
 * Implements the designer's pointer tool: clicking selects items, dragging on empty canvas draws a
 * rubberband that selects, and dragging a selected unlocked item moves the selection. While
 * attached to a DesignerBox it receives mouse, key and item events through weak event managers,
 * and OnReceiveWeakEvent routes each one to a static handler that works on that box's
 * ArrowToolState. A gesture records _DragStartPoint, plus _DraggingItem for a move, when it
 * starts. OnMouseMove acts on it, and button-up, drag end or TryAbortDragOperation clear it and
 * release mouse capture. The tool also puts a context menu from application resources on the items
 * presenter.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using DalroVio.Controls.AttachedProperties.Generic;
using DalroVio.Controls.Designer.Adorners;
using DalroVio.Controls.Designer.Events.DesignerBox;
using DalroVio.Controls.Events.UIElement;
using DalroVio.Windows;
using VisualTreeHelper = DalroVio.Windows.VisualTreeHelper;

namespace DalroVio.Controls.Designer.Tools
{
    public class ArrowTool : DesignerBoxTool
    {
        /// <summary>
        /// Key of the ContextMenu resource that OnAttachedTo and designerBox_Loaded look up in
        /// application resources and assign to the items presenter.
        /// </summary>
        public static ComponentResourceKey ContextMenuKey { get; private set; }

        public static ComponentResourceKey BringForwardImageKey { get; private set; }

        public static ComponentResourceKey BringToFrontImageKey { get; private set; }

        public static ComponentResourceKey SendBackwardImageKey { get; private set; }

        public static ComponentResourceKey SendToBackImageKey { get; private set; }

        public static ComponentResourceKey AlignLeftImageKey { get; private set; }

        public static ComponentResourceKey AlignRightImageKey { get; private set; }

        public static ComponentResourceKey AlignBottomImageKey { get; private set; }

        public static ComponentResourceKey AlignTopImageKey { get; private set; }

        public static ComponentResourceKey ActionOnOffImageKey { get; private set; }

        public static ComponentResourceKey AlignCentersVerticallyImageKey { get; private set; }

        public static ComponentResourceKey AlignCentersHorizontallyImageKey { get; private set; }

        public static ComponentResourceKey DistributeVerticallyImageKey { get; private set; }

        public static ComponentResourceKey DistributeHorizontallyImageKey { get; private set; }

        /// <summary>
        /// Attached style for the rubberband adorner while the end point's X is not less than the
        /// start point's, the direction that selects items lying fully inside the band; null by
        /// default.
        /// </summary>
        public static readonly DependencyProperty RubberbandStyleProperty;

        /// <summary>
        /// Attached style used instead while the end point lies left of the start point, the
        /// direction that selects items the band touches; null by default.
        /// </summary>
        public static readonly DependencyProperty AlternateRubberbandStyleProperty;

        static ArrowTool()
        {
            #region RubberbandStyle Dependency Property

            RubberbandStyleProperty = DependencyProperty.RegisterAttached(
                "RubberbandStyle",
                typeof(Style),
                typeof(ArrowTool),
                new UIPropertyMetadata(null));

            #endregion

            #region AlternateRubberbandStyle Dependency Property

            AlternateRubberbandStyleProperty = DependencyProperty.RegisterAttached(
                "AlternateRubberbandStyle",
                typeof(Style),
                typeof(ArrowTool),
                new UIPropertyMetadata(null));

            #endregion

            #region ResourceKeys

            // Each key pairs ArrowTool with a fixed name so resources can supply images for menu
            // commands; of all these keys, this class itself reads only ContextMenuKey.
            DistributeHorizontallyImageKey = new ComponentResourceKey(typeof(ArrowTool), "IMAGE_16x16_DistributeHorizontally");
            DistributeVerticallyImageKey = new ComponentResourceKey(typeof(ArrowTool), "IMAGE_16x16_DistributeVertically");
            AlignCentersHorizontallyImageKey = new ComponentResourceKey(typeof(ArrowTool), "IMAGE_16x16_AlignCentersHorizontally");
            AlignCentersVerticallyImageKey = new ComponentResourceKey(typeof(ArrowTool), "IMAGE_16x16_AlignCentersVertically");
            AlignTopImageKey = new ComponentResourceKey(typeof(ArrowTool), "IMAGE_16x16_AlignTop");
            AlignBottomImageKey = new ComponentResourceKey(typeof(ArrowTool), "IMAGE_16x16_AlignBottom");
            AlignRightImageKey = new ComponentResourceKey(typeof(ArrowTool), "IMAGE_16x16_AlignRight");
            AlignLeftImageKey = new ComponentResourceKey(typeof(ArrowTool), "IMAGE_16x16_AlignLeft");
            SendToBackImageKey = new ComponentResourceKey(typeof(ArrowTool), "IMAGE_16x16_SendToBack");
            SendBackwardImageKey = new ComponentResourceKey(typeof(ArrowTool), "IMAGE_16x16_SendBackward");
            BringToFrontImageKey = new ComponentResourceKey(typeof(ArrowTool), "IMAGE_16x16_BringToFront");
            BringForwardImageKey = new ComponentResourceKey(typeof(ArrowTool), "IMAGE_16x16_BringForward");
            ActionOnOffImageKey = new ComponentResourceKey(typeof(ArrowTool), "IMAGE_16x16_ActionOnOff");
            ContextMenuKey = new ComponentResourceKey(typeof(ArrowTool), "ContextMenu");

            #endregion
        }

        #region RubberbandStyle Dependency Property

        /// <summary>
        /// The accessors take a DesignerBox, so the style is set on the designer itself;
        /// TryUpdateRubberband reads it whenever it creates the band or takes its full update path.
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(DesignerBox))]
        public static Style GetRubberbandStyle(DesignerBox designerBox)
        {
            return (Style)designerBox.GetValue(RubberbandStyleProperty);
        }

        public static void SetRubberbandStyle(DesignerBox designerBox, Style value)
        {
            designerBox.SetValue(RubberbandStyleProperty, value);
        }

        #endregion

        #region AlternateRubberbandStyle Dependency Property

        [AttachedPropertyBrowsableForType(typeof(DesignerBox))]
        public static Style GetAlternateRubberbandStyle(DesignerBox designerBox)
        {
            return (Style)designerBox.GetValue(AlternateRubberbandStyleProperty);
        }

        public static void SetAlternateRubberbandStyle(DesignerBox designerBox, Style value)
        {
            designerBox.SetValue(AlternateRubberbandStyleProperty, value);
        }

        #endregion

        /// <summary>
        /// Sets the check state of the menu item tagged "Lock" to show whether every selected item
        /// is locked.
        /// </summary>
        private static void OnContextMenuOpened(object sender, RoutedEventArgs e)
        {
            var contextMenu = (ContextMenu)sender;

            MenuItem lockMenuItem = null;

            foreach (object menuItemObj in contextMenu.Items)
            {
                // Only the first MenuItem whose Tag is the string "Lock" is used; if there is
                // none, the method changes nothing.
                if (menuItemObj is MenuItem && ((MenuItem)menuItemObj).Tag as string == "Lock")
                {
                    lockMenuItem = menuItemObj as MenuItem;

                    break;
                }
            }

            if (lockMenuItem != null)
            {
                // The owning DesignerBox is found by walking up from the menu's placement target;
                // if none is found the item ends up unchecked.
                var designerBox = VisualTreeHelper.FindParent<DesignerBox>(contextMenu.PlacementTarget);

                bool all = false;
                if (designerBox != null && designerBox.SelectedItems.Count > 0)
                {
                    all = true;

                    // The item is checked only when at least one item is selected and no selected
                    // container is unlocked. Selected items without a DesignerBoxItem container
                    // are skipped, so three selected items with two locked containers and one null
                    // container still give a check.
                    foreach (object selItem in designerBox.SelectedItems)
                    {
                        var item = designerBox.ItemContainerGenerator.ContainerFromItem(selItem) as DesignerBoxItem;

                        if (item != null && !item.IsLocked)
                        {
                            all = false;
                            break;
                        }
                    }
                }
                lockMenuItem.IsChecked = all;
            }
        }

        /// <summary>
        /// Each DesignerBox gets its own ArrowToolState from here, which the static handlers fetch
        /// with DesignerBoxTool.GetState; the tool object holds no gesture data itself.
        /// </summary>
        protected override DesignerBoxToolState OnCreateState()
        {
            return new ArrowToolState(this);
        }

        /// <summary>
        /// Protected, so only derived types can construct the tool.
        /// </summary>
        protected ArrowTool() { }

        protected override void OnAttachedTo(DesignerBox designerBox)
        {
            // Focus goes to the box so that key presses such as Escape are raised on it and reach
            // OnKeyDown.
            Keyboard.Focus(designerBox);
            // StartListenToAllEvents removes existing subscriptions first, so attaching again does
            // not deliver each event twice.
            StartListenToAllEvents(designerBox);

            var state = DesignerBoxTool.GetState(designerBox) as ArrowToolState;

            if (state != null)
            {
                // Reset to Idle so that a status left over from an earlier attachment does not
                // carry over.
                state._SetCurrentStatus(ArrowToolState.ArrowStatus.Idle);
            }

            // The presenter can be null before the box is loaded; in that case the menu is
            // assigned later by the Loaded handler.
            var itemsPresenter = designerBox.ItemsPresenter;

            if (itemsPresenter != null)
            {
                // With no current Application or no matching resource, the presenter's ContextMenu
                // is set to null.
                var contextMenu = Application.Current?.TryFindResource(ContextMenuKey) as ContextMenu;

                itemsPresenter.ContextMenu = contextMenu;
            }
            else
            {
                // Removing before adding keeps a single Loaded subscription if attach runs again
                // before the box loads.
                designerBox.Loaded -= designerBox_Loaded;
                designerBox.Loaded += designerBox_Loaded;
            }
        }

        /// <summary>
        /// Loaded handler that installs the context menu and then unsubscribes itself, but only
        /// once the presenter exists; while the presenter is still null it stays subscribed and
        /// tries again on the next Loaded.
        /// </summary>
        private static void designerBox_Loaded(object sender, RoutedEventArgs e)
        {
            var designerBox = sender as DesignerBox;

            if (designerBox == null) return;

            var itemsPresenter = designerBox.ItemsPresenter;

            if (itemsPresenter == null) return;

            var contextMenu = Application.Current?.TryFindResource(ContextMenuKey) as ContextMenu;

            itemsPresenter.ContextMenu = contextMenu;

            designerBox.Loaded -= designerBox_Loaded;
        }

        protected override void OnDetachedFrom(DesignerBox designerBox)
        {
            Keyboard.Focus(designerBox);
            StopListenToAllEvents(designerBox);
            // The local ContextMenu value is cleared on the box and on the presenter, where
            // OnAttachedTo placed the menu.
            designerBox.ClearValue(FrameworkElement.ContextMenuProperty);

            var itemsPresenter = designerBox.ItemsPresenter;

            if (itemsPresenter != null)
            {
                itemsPresenter.ClearValue(FrameworkElement.ContextMenuProperty);
            }
        }

        private static void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Escape cancels a move or rubberband through TryAbortDragOperation and marks the key
            // handled even when no gesture was in progress.
            if (!e.Handled && e.Key == Key.Escape)
            {
                TryAbortDragOperation((DesignerBox)sender);

                e.Handled = true;
            }
        }

        private static void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var designerBox = (DesignerBox)sender;

            // A gesture starts here only on empty canvas: the event must come from the box itself
            // with a DesignerCanvas as its original source, so presses on items are left to the
            // item click and drag events.
            if (!e.Handled && ReferenceEquals(e.Source, designerBox) && e.OriginalSource is DesignerCanvas)
            {
                var state = DesignerBoxTool.GetState(designerBox) as ArrowToolState;

                if (state != null)
                {
                    var itemsPresenter = designerBox.ItemsPresenter;

                    if (itemsPresenter != null)
                    {
                        var mousePosition = e.GetPosition(itemsPresenter);

                        // Stored in items-presenter coordinates, the fixed corner of the band for
                        // OnMouseMove, OnScrollChanged and OnMouseLeftButtonUp.
                        state._DragStartPoint = mousePosition;

                        // A plain press clears the selection; with only Ctrl or only Shift held
                        // the selection is kept, and the same check is made again when the band
                        // completes.
                        bool preserveSelection = GetPreserveSelection();

                        if (!preserveSelection)
                        {
                            designerBox.UnselectAll();
                        }

                        Keyboard.Focus(designerBox);
                        // Capturing the mouse keeps move and button-up events reaching the box
                        // while the pointer is outside it; CompleteSelection and
                        // TryAbortDragOperation release the capture.
                        designerBox.CaptureMouse();

                        e.Handled = true;
                    }
                }
            }
        }

        private static void OnMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A right press cancels any gesture in progress; the event is left unhandled so other
            // handlers still see it.
            TryAbortDragOperation((DesignerBox)sender);
        }

        private static void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (!e.Handled)
            {
                var designerBox = (DesignerBox)sender;
                var state = DesignerBoxTool.GetState(designerBox) as ArrowToolState;

                if (state != null)
                {
                    var draggingItem = state._DraggingItem;
                    var dragStartPoint = state._DragStartPoint;

                    // _DragStartPoint is null outside a gesture, so moving with the button held
                    // but no recorded start does nothing.
                    if (e.LeftButton == MouseButtonState.Pressed && dragStartPoint != null)
                    {
                        // Move branch: here the start point was recorded relative to the dragged
                        // item in OnItemDragBegin.
                        if (draggingItem != null && draggingItem.IsSelected && !draggingItem.IsLocked)
                        {
                            // Both points are in the item's own coordinates, so the offset is the
                            // pointer's travel relative to the item. Example: start (10,10) and
                            // pointer now at (14,7) give an offset of (4,-3); if the item follows
                            // by that much, the pointer is again at (10,10) relative to it, so the
                            // next move measures only new travel.
                            var mousePosition = e.GetPosition(draggingItem);
                            var renderTransform = draggingItem.RenderTransform as RotateTransform;

                            // For a rotated item, both points pass through its RotateTransform so
                            // that the offset is in the container's unrotated axes rather than the
                            // item's turned ones; any other kind of render transform is not
                            // applied here.
                            if (renderTransform != null)
                            {
                                mousePosition = renderTransform.Transform(mousePosition);
                                dragStartPoint = renderTransform.Transform(dragStartPoint.Value);
                            }

                            var offset = mousePosition - dragStartPoint.Value;

                            // A zero-length offset skips the command, but the event is still
                            // marked handled.
                            if (offset.LengthSquared > 0.0)
                            {
                                DesignerBox.MoveBy.Execute(offset, designerBox);
                            }

                            e.Handled = true;
                        }
                        else if (designerBox.SelectionMode != System.Windows.Controls.SelectionMode.Single)
                        {
                            var itemsPresenter = designerBox.ItemsPresenter;

                            if (itemsPresenter != null)
                            {
                                designerBox.StartTimerScrollBar();

                                var mousePosition = e.GetPosition(itemsPresenter);

                                TryUpdateRubberband(designerBox, state, dragStartPoint.Value, mousePosition);

                                e.Handled = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Repeats OnMouseMove's rubberband branch for scrolling. While the button is held, content
        /// that scrolls under the pointer redraws the band from the same start point to the
        /// pointer's new presenter position. The position is read from Mouse because this event
        /// carries no pointer data.
        /// </summary>
        private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (e.Handled) return;

            // The sender is the scroll viewer, so the box is found by walking up the visual tree.
            var designerBox = VisualTreeHelper.FindParent<DesignerBox>((ScrollViewer)sender);

            if (designerBox == null) return;

            var state = DesignerBoxTool.GetState(designerBox) as ArrowToolState;

            if (state == null) return;

            var dragStartPoint = state._DragStartPoint;

            if (Mouse.LeftButton != MouseButtonState.Pressed || dragStartPoint == null) return;

            var draggingItem = state._DraggingItem;

            // Each early return matches a condition of OnMouseMove's rubberband branch: no start
            // point, an item move in progress, Single mode, or no presenter.
            if (draggingItem != null && draggingItem.IsSelected && !draggingItem.IsLocked) return;

            if (designerBox.SelectionMode == System.Windows.Controls.SelectionMode.Single) return;

            var itemsPresenter = designerBox.ItemsPresenter;

            if (itemsPresenter == null) return;

            var mousePosition = Mouse.GetPosition(itemsPresenter);

            TryUpdateRubberband(designerBox, state, dragStartPoint.Value, mousePosition);
            e.Handled = true;
        }

        private static void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!e.Handled)
            {
                var designerBox = (DesignerBox)sender;
                var state = DesignerBoxTool.GetState(designerBox) as ArrowToolState;

                if (state != null)
                {
                    var startPoint = state._DragStartPoint;

                    if (startPoint != null)
                    {
                        var itemsPresenter = designerBox.ItemsPresenter;

                        if (itemsPresenter != null)
                        {
                            var start = startPoint.Value;
                            var end = e.GetPosition(itemsPresenter);

                            // A click without a drag, or a band that changes nothing, is reported
                            // as a click on empty space with the flag false; OnItemClicked passes
                            // true for locked, ignored items.
                            if (!CompleteSelection(designerBox, state, start, end))
                            {
                                designerBox._NotifyEmptySpaceClicked(e, false);
                            }

                            state._SetCurrentStatus(ArrowToolState.ArrowStatus.Idle);

                            e.Handled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ends a rubberband by clearing the start point, removing the adorner, applying the band's
        /// selection and releasing capture. Returns whether the selection changed, which is always
        /// false in Single mode or when start equals end.
        /// </summary>
        private static bool CompleteSelection(DesignerBox designerBox, ArrowToolState state, Point startPoint, Point endPoint)
        {
            bool selectionChanged = false;
            state._DragStartPoint = null;

            if (designerBox.SelectionMode != System.Windows.Controls.SelectionMode.Single)
            {
                TryRemoveRubberband(designerBox);

                // Rect takes its two corners in either order, so the bounds are the same whichever
                // way the drag went; only the direction chooses the rule.
                var bounds = new Rect(startPoint, endPoint);

                if (startPoint != endPoint)
                {
                    bool preserveSelection = GetPreserveSelection();

                    // Direction picks the rule: start (100,50) to end (200,120) selects items
                    // lying fully inside, while start (200,50) to end (100,120) selects items the
                    // band touches. Equal X values, such as a purely vertical drag, fall to the
                    // touching rule.
                    if (startPoint.X < endPoint.X)
                    {
                        selectionChanged = designerBox.SelectWithinBounds(bounds, preserveSelection);
                    }
                    else
                    {
                        selectionChanged = designerBox.SelectIntersectingBounds(bounds, preserveSelection);
                    }
                }
            }

            // Capture is released even in Single mode or for a zero-size band, because
            // OnMouseLeftButtonDown captures in every case.
            designerBox.ReleaseMouseCapture();

            return selectionChanged;
        }

        /// <summary>
        /// Only exactly Ctrl or exactly Shift counts; Ctrl and Shift together, or either with Alt,
        /// gives false, so the selection is replaced.
        /// </summary>
        private static bool GetPreserveSelection()
        {
            var modifiers = Keyboard.Modifiers;

            return modifiers == ModifierKeys.Control || modifiers == ModifierKeys.Shift;
        }

        private static void OnItemClicked(object sender, MouseButtonEventArgs e)
        {
            var designerBox = (DesignerBox)sender;
            var designerBoxItem = e.OriginalSource as DesignerBoxItem;

            if (designerBoxItem != null)
            {
                // A left click on a locked item whose content has AutoPositioning's Ignore set
                // counts as a click on empty space. Fresh event args are built from the original
                // device, timestamp and button, and the item's selection is not toggled.
                if (e.ChangedButton == MouseButton.Left && designerBoxItem.IsLocked && AutoPositioning.GetIgnore(designerBoxItem.Content as DependencyObject))
                {
                    designerBox._NotifyEmptySpaceClicked(new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, e.ChangedButton), true);
                    return;
                }

                // Every other click on an item, including right clicks, toggles its selection.
                designerBox.ToggleSelection(designerBoxItem);
            }
        }

        private static void OnItemDragBegin(object sender, RoutedEventArgs e)
        {
            var designerBox = (DesignerBox)sender;
            var designerBoxItem = (DesignerBoxItem)e.OriginalSource;
            var state = DesignerBoxTool.GetState(designerBox) as ArrowToolState;

            if (state != null)
            {
                // An unlocked selected item starts a move and an unlocked unselected item starts
                // nothing. A locked item starts a rubberband from the pointer instead, so dragging
                // from a locked item acts like dragging on the canvas.
                if (!designerBoxItem.IsLocked)
                {
                    if (designerBoxItem.IsSelected)
                    {
                        state._DraggingItem = designerBoxItem;
                        // Recorded relative to the item, unlike the presenter-relative point used
                        // for bands; OnMouseMove tells the two apart by whether _DraggingItem is a
                        // selected, unlocked item.
                        state._DragStartPoint = Mouse.GetPosition(designerBoxItem);
                        state._SetCurrentStatus(ArrowToolState.ArrowStatus.DraggingSelection);
                    }
                }
                else
                {
                    var itemsPresenter = designerBox.ItemsPresenter;

                    if (itemsPresenter != null)
                    {
                        state._DragStartPoint = Mouse.GetPosition(itemsPresenter);
                    }
                }
            }
        }

        private static void OnItemDragEnd(object sender, RoutedEventArgs e)
        {
            var designerBox = (DesignerBox)sender;
            var designerBoxItem = (DesignerBoxItem)e.OriginalSource;
            var state = DesignerBoxTool.GetState(designerBox) as ArrowToolState;

            if (state != null)
            {
                // For an unlocked item the move state is dropped. For a locked item the band begun
                // in OnItemDragBegin is completed, without the empty-space notice that
                // OnMouseLeftButtonUp sends.
                if (!designerBoxItem.IsLocked)
                {
                    state._DraggingItem = null;
                    state._DragStartPoint = null;
                    state._SetCurrentStatus(ArrowToolState.ArrowStatus.Idle);
                }
                else
                {
                    var startPoint = state._DragStartPoint;

                    if (startPoint != null)
                    {
                        var itemsPresenter = designerBox.ItemsPresenter;

                        if (itemsPresenter != null)
                        {
                            var start = startPoint.Value;
                            var end = Mouse.GetPosition(itemsPresenter);

                            CompleteSelection(designerBox, state, start, end);
                            state._SetCurrentStatus(ArrowToolState.ArrowStatus.Idle);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cancels whichever gesture is in progress without changing the selection; returns true
        /// only if a dragging item or a start point was recorded.
        /// </summary>
        private static bool TryAbortDragOperation(DesignerBox designerBox)
        {
            var state = DesignerBoxTool.GetState(designerBox) as ArrowToolState;

            if (state != null)
            {
                if (state._DraggingItem != null || state._DragStartPoint != null)
                {
                    state._DraggingItem = null;
                    state._DragStartPoint = null;

                    TryRemoveRubberband(designerBox);
                    designerBox.ReleaseMouseCapture();
                    state._SetCurrentStatus(ArrowToolState.ArrowStatus.Idle);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Draws the band from startPoint to endPoint and creates the adorner on the first call;
        /// returns false only when the presenter has no adorner layer.
        /// </summary>
        private static bool TryUpdateRubberband(DesignerBox designerBox, ArrowToolState state, Point startPoint, Point endPoint)
        {
            var itemsPresenter = designerBox.ItemsPresenter;

            if (itemsPresenter != null)
            {
                var rubberbandAdorner = RubberbandAdorner.GetRubberbandAdorner(itemsPresenter);

                if (rubberbandAdorner != null)
                {

                    // Shortcut: while the band stays left of the start after its first update,
                    // only the end point changes, because the alternate style is already set.
                    // Example with start X=100: X=80 creates the adorner with status
                    // StartSelecting; X=70 takes the full path and sets SelectingIntersecting;
                    // X=60 takes this shortcut; X=120 takes the full path again and switches to
                    // the normal style with SelectingWithin.
                    if (rubberbandAdorner.EndPoint.X < startPoint.X && endPoint.X < startPoint.X && state.CurrentStatus != ArrowToolState.ArrowStatus.StartSelecting)
                    {
                        rubberbandAdorner.EndPoint = endPoint;
                        return true;
                    }

                    rubberbandAdorner.EndPoint = endPoint;

                    Style style;

                    if (endPoint.X < startPoint.X)
                    {
                        style = GetAlternateRubberbandStyle(designerBox);
                        state._SetCurrentStatus(ArrowToolState.ArrowStatus.SelectingIntersecting);
                    }
                    else
                    {
                        style = GetRubberbandStyle(designerBox);
                        state._SetCurrentStatus(ArrowToolState.ArrowStatus.SelectingWithin);
                    }

                    rubberbandAdorner.Style = style;
                }
                else
                {
                    var adornerLayer = AdornerLayer.GetAdornerLayer(itemsPresenter);

                    if (adornerLayer != null)
                    {
                        rubberbandAdorner = new RubberbandAdorner(itemsPresenter, startPoint)
                        {
                            EndPoint = endPoint,
                            Style = (endPoint.X < startPoint.X) ? GetAlternateRubberbandStyle(designerBox) : GetRubberbandStyle(designerBox),
                        };

                        adornerLayer.Add(rubberbandAdorner);

                        // StartSelecting marks a band that has not yet been through the full
                        // update path, so the next call reapplies both style and status.
                        state._SetCurrentStatus(ArrowToolState.ArrowStatus.StartSelecting);
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Removes the band if one exists and returns whether one was removed.
        /// </summary>
        private static bool TryRemoveRubberband(DesignerBox designerBox)
        {
            var itemsPresenter = designerBox.ItemsPresenter;

            if (itemsPresenter != null)
            {
                var rubberbandAdorner = RubberbandAdorner.GetRubberbandAdorner(itemsPresenter);

                if (rubberbandAdorner != null)
                {
                    // The adorner's Parent is cast to the AdornerLayer that TryUpdateRubberband
                    // added it to.
                    var adornerLayer = ((AdornerLayer)rubberbandAdorner.Parent);
                    adornerLayer.Remove(rubberbandAdorner);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Routes each weak event to its handler by manager type and returns true for every type it
        /// knows; any other manager type goes to the base class.
        /// </summary>
        protected override bool OnReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(MouseLeftButtonDownWeakEventManager))
            {
                OnMouseLeftButtonDown(sender, (MouseButtonEventArgs)e);

                return true;
            }
            if (managerType == typeof(MouseRightButtonDownWeakEventManager))
            {
                OnMouseRightButtonDown(sender, (MouseButtonEventArgs)e);

                return true;
            }
            if (managerType == typeof(MouseMoveWeakEventManager))
            {
                OnMouseMove(sender, (MouseEventArgs)e);

                return true;
            }
            if (managerType == typeof(ScrollChangedWeakEventManager))
            {
                OnScrollChanged(sender, (ScrollChangedEventArgs)e);

                return true;
            }
            if (managerType == typeof(MouseLeftButtonUpWeakEventManager))
            {
                OnMouseLeftButtonUp(sender, (MouseButtonEventArgs)e);

                return true;
            }
            if (managerType == typeof(KeyDownWeakEventManager))
            {
                OnKeyDown(sender, (KeyEventArgs)e);

                return true;
            }
            if (managerType == typeof(ItemClickedWeakEventManager))
            {
                OnItemClicked(sender, (MouseButtonEventArgs)e);

                return true;
            }
            if (managerType == typeof(ItemDragBeginWeakEventManager))
            {
                OnItemDragBegin(sender, (RoutedEventArgs)e);

                return true;
            }
            if (managerType == typeof(ItemDragEndWeakEventManager))
            {
                OnItemDragEnd(sender, (RoutedEventArgs)e);

                return true;
            }

            return base.OnReceiveWeakEvent(managerType, sender, e);
        }

        private void StartListenToAllEvents(DesignerBox designerBox)
        {
            // Removing first makes repeated calls leave exactly one subscription per event.
            StopListenToAllEvents(designerBox);

            MouseLeftButtonDownWeakEventManager.AddListener(designerBox, this);
            MouseRightButtonDownWeakEventManager.AddListener(designerBox, this);
            MouseMoveWeakEventManager.AddListener(designerBox, this);
            MouseLeftButtonUpWeakEventManager.AddListener(designerBox, this);
            KeyDownWeakEventManager.AddListener(designerBox, this);
            ItemClickedWeakEventManager.AddListener(designerBox, this);
            ItemDragBeginWeakEventManager.AddListener(designerBox, this);
            ItemDragEndWeakEventManager.AddListener(designerBox, this);
        }

        private void StopListenToAllEvents(DesignerBox designerBox)
        {
            MouseLeftButtonDownWeakEventManager.RemoveListener(designerBox, this);
            MouseRightButtonDownWeakEventManager.RemoveListener(designerBox, this);
            MouseMoveWeakEventManager.RemoveListener(designerBox, this);
            MouseLeftButtonUpWeakEventManager.RemoveListener(designerBox, this);
            KeyDownWeakEventManager.RemoveListener(designerBox, this);
            ItemClickedWeakEventManager.RemoveListener(designerBox, this);
            ItemDragBeginWeakEventManager.RemoveListener(designerBox, this);
            ItemDragEndWeakEventManager.RemoveListener(designerBox, this);
            // Unlike the other lines, this removes a ScrollChanged listener from the box's scroll
            // viewer, and only when that viewer exists.
            if (designerBox.ScrollViewer != null) ScrollChangedWeakEventManager.RemoveListener(designerBox.ScrollViewer, this);
        }
    }
}
