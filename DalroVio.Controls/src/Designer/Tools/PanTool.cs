using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DalroVio.Windows;
using DalroVio.Controls.Events;
using UIElement = DalroVio.Controls.Events.UIElement;
using Control = DalroVio.Controls.Events.Control;


namespace DalroVio.Controls.Designer.Tools
{
    /// <summary>
    /// Provides a tool for panning the current area in a <see cref="DesignerBox"/>.
    /// </summary>
    public class PanTool : DesignerBoxTool
    {
        #region public members


        /// <summary>
        /// Identifies the resource key of the cursor shown while panning.
        /// </summary>
        public static ComponentResourceKey CursorPanKey
        {
            get
            {
                return m_CursorPanKey;
            }
        }

        /// <summary>
        /// Identifies the resource key of the cursor shown when no button is pressed.
        /// </summary>
        public static ComponentResourceKey CursorNormalKey
        {
            get
            {
                return m_CursorNormalKey;
            }
        }

        /// <summary>
        /// Identifies the resource key of the cursor shown while the left button is pressed.
        /// </summary>
        public static ComponentResourceKey CursorGrabKey
        {
            get
            {
                return m_CursorGrabKey;
            }
        }


        #endregion


        #region protected members

        /// <summary>
        /// Initializes a new <see cref="PanTool"/>.
        /// </summary>
        protected PanTool()
            : base()
        {
        }

        #endregion


        #region private members

        //
        // autoscroll - 20 px band out, 30 px move amount
        //
        private const double AUTO_SCROLL_IN_MARGIN = 30;
        /// <summary>
        /// AUTO_SCROLL_OUT_MARGIN is the width of the edge band that triggers auto scroll.
        /// AUTO_SCROLL_IN_MARGIN is the distance moved per tick.
        /// </summary>
        private const double AUTO_SCROLL_OUT_MARGIN = 20;

        #region creation

        /// <summary>
        /// Called to create a custom state object for a specific <see cref="DesignerBox"/>.
        /// Override this method to return a custom implementation of the <see cref="DesignerBoxToolState"/>. 
        /// </summary>
        /// <returns>The created <see cref="PanToolState"/>.</returns>
        protected override DesignerBoxToolState OnCreateState()
        {
            // Each DesignerBox gets its own PanToolState, which holds the mode, the drag start
            // point and the auto-scroll timer.
            return new PanToolState(this);
        }

        #endregion


        #region event handling

        /// <summary>
        /// Called when the cursor for a given <see cref="DesignerBox"/> and a given state is queried.
        /// </summary>
        /// <param name="sender">The <see cref="DesignerBox"/> for which the cursor is queried.</param>
        /// <param name="e">The <see cref="QueryCursorEventArgs"/> being raised.</param>
        private void OnQueryCursor(object sender, QueryCursorEventArgs e)
        {
            PanToolState state = DesignerBoxTool.GetState((DesignerBox)sender) as PanToolState;

            // When the box has no PanToolState, the event stays unhandled and the cursor is left
            // to others.
            if (state != null)
            {
                // The pan cursor shows in pure-pan mode, or while Ctrl and the left button are
                // both held. Each cursor lookup falls back to a system cursor when the application
                // has no matching resource or no Application exists.
                if (state._IsPanning || (e.LeftButton == MouseButtonState.Pressed && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
                    e.Cursor = Application.Current?.TryFindResource(m_CursorPanKey) as Cursor ?? Cursors.ScrollAll;
                else if (e.LeftButton == MouseButtonState.Pressed)
                    e.Cursor = Application.Current?.TryFindResource(m_CursorGrabKey) as Cursor ?? Cursors.Arrow;
                else
                    e.Cursor = Application.Current?.TryFindResource(m_CursorNormalKey) as Cursor ?? Cursors.Arrow;
                // Marking the event handled stops other handlers from replacing the chosen cursor.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Called when this tool is attached to a given <see cref="DesignerBox"/> instance.
        /// </summary>
        /// <param name="designerBox">The <see cref="DesignerBox"/> instance this tool is now attached to.</param>
        protected override void OnAttachedTo(DesignerBox designerBox)
        {
            // Focus moves to the box so keyboard input arrives while the tool is active. The key
            // handlers below swallow it.
            Keyboard.Focus(designerBox);

            // The canvas may be null. Then only the box events are subscribed.
            DesignerCanvas designerCanvas = VisualTreeHelper.FindChild<DesignerCanvas>(designerBox, null);

            StartListenToAllEvents(designerBox, designerCanvas);

            PanToolState state = DesignerBoxTool.GetState(designerBox) as PanToolState;

            if (state != null)
            {
                // _IsPanning is kept on the state across detach and attach, so reattaching
                // restores the last mode.
                if (state._IsPanning)
                    state._SetCurrentStatus(PanToolState.PanStatus.PanMode);
                else
                    state._SetCurrentStatus(PanToolState.PanStatus.PanAndResizeMode);

                // This constructor overload starts the timer at once, so it is stopped right away.
                // It should only tick while a pure-pan drag is in progress. It fires every 100 ms
                // at Background priority on the box's dispatcher.
                DispatcherTimer dragTimer = new DispatcherTimer(TimeSpan.FromSeconds(0.1), DispatcherPriority.Background, new EventHandler(OnAutoScrollTick), designerBox.Dispatcher);
                dragTimer.Stop();
                // The tick handler gets the box back from Tag. One shared handler then serves
                // every box this tool is attached to.
                dragTimer.Tag = designerBox;
                state._Timer = dragTimer;
            }
        }

        /// <summary>
        /// Called when this tool is detached from a given <see cref="DesignerBox"/> instance.
        /// </summary>
        /// <param name="designerBox">The <see cref="DesignerBox"/> instance this tool is detached from.</param>
        protected override void OnDetachedFrom(DesignerBox designerBox)
        {
            PanToolState state = DesignerBoxTool.GetState(designerBox) as PanToolState;
            if (state != null)
            {
                // The timer is stopped and its Tag cleared, so no tick runs after detach and the
                // timer no longer refers to the box.
                DispatcherTimer timer = state._Timer;
                if (timer != null)
                {
                    timer.Stop();
                    timer.Tag = null;
                    state._Timer = null;
                }
            }

            // The canvas is looked up again because it is not stored on the state. The same child
            // must be found here as at attach, or its listeners stay subscribed.
            DesignerCanvas designerCanvas = VisualTreeHelper.FindChild<DesignerCanvas>(designerBox, null);

            StopListenToAllEvents(designerBox, designerCanvas);
        }


        /// <summary>
        /// Called when a mouse button is pressed on a <see cref="DesignerCanvas"/>; the middle button toggles the panning mode.
        /// </summary>
        /// <param name="sender">The <see cref="DesignerCanvas"/> the button was pressed on.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> being raised.</param>
        private void OnDesignerCanvasMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a middle click with both the left and right buttons released toggles the mode.
            // A middle press during a drag is ignored.
            if (e.ChangedButton == MouseButton.Middle && e.LeftButton == MouseButtonState.Released && e.RightButton == MouseButtonState.Released)
            {
                DesignerCanvas designerCanvas = (DesignerCanvas)sender;
                DesignerBox designerBox = VisualTreeHelper.FindParent<DesignerBox>((DesignerCanvas)sender, null);
                if (designerBox != null)
                {
                    PanToolState state = DesignerBoxTool.GetState(designerBox) as PanToolState;
                    if (state != null)
                    {
                        if (state._IsPanning)
                        {
                            // Clearing the start point ends any drag that was in progress when
                            // pure-pan mode is left.
                            state._DragStartPoint = null;
                            state._IsPanning = false;
                            state._SetCurrentStatus(PanToolState.PanStatus.PanAndResizeMode);
                        }
                        else
                        {
                            state._IsPanning = true;
                            state._SetCurrentStatus(PanToolState.PanStatus.PanMode);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when auto scrolling should be performed.
        /// </summary>
        /// <param name="sender">The object that raised this event.</param>
        /// <param name="e">A <see cref="System.EventArgs"/>.</param>
        private void OnAutoScrollTick(object sender, EventArgs e)
        {
            DispatcherTimer timer = (DispatcherTimer)sender;
            if (timer != null)
            {
                DesignerBox designerBox = timer.Tag as DesignerBox;
                if (designerBox != null)
                {
                    ScrollViewer scrollViewer = designerBox.ScrollViewer;
                    if (scrollViewer != null)
                    {
                        // The position is taken relative to the box and compared with the scroll
                        // viewer's viewport size.
                        Point pos = Mouse.GetPosition(designerBox);

                        Vector delta = new Vector(0, 0);
                        // Near the right edge, within 20 px of ViewportWidth, the view moves by
                        // -30. Near the left edge, within 20 px, it moves by +30. With
                        // ViewportWidth 800, X >= 780 gives -30 and X <= 20 gives +30. The signs
                        // follow the drag convention, start minus current.
                        if (pos.X >= scrollViewer.ViewportWidth - AUTO_SCROLL_OUT_MARGIN)
                            delta.X = -1 * AUTO_SCROLL_IN_MARGIN;
                        else if (pos.X <= AUTO_SCROLL_OUT_MARGIN)
                            delta.X = AUTO_SCROLL_IN_MARGIN;
                        // The vertical check is separate from the horizontal one, so a corner
                        // scrolls diagonally, for example (-30, -30).
                        if (pos.Y >= scrollViewer.ViewportHeight - AUTO_SCROLL_OUT_MARGIN)
                            delta.Y = -1 * AUTO_SCROLL_IN_MARGIN;
                        else if (pos.Y <= AUTO_SCROLL_OUT_MARGIN)
                            delta.Y = AUTO_SCROLL_IN_MARGIN;
                        // _Pan is skipped when the pointer is outside both edge bands, so a tick
                        // away from the edges changes nothing.
                        if (delta.X != 0 || delta.Y != 0)
                            designerBox._Pan(delta, true);
                    }
                }
            }
        }

        /// <summary>
        /// Called when the left mouse button is pressed on the <see cref="DesignerCanvas"/>.
        /// </summary>
        /// <param name="sender">The <see cref="DesignerCanvas"/> the button was pressed on.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> being raised.</param>
        private void OnDesignerCanvasMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.Handled == false)
            {
                DesignerCanvas designerCanvas = (DesignerCanvas)sender;
                DesignerBox designerBox = VisualTreeHelper.FindParent<DesignerBox>((DesignerCanvas)sender, null);
                if (designerBox != null)
                {
                    PanToolState state = DesignerBoxTool.GetState(designerBox) as PanToolState;
                    if (state != null)
                    {
                        state._DragStartPoint = null;
                        state._DragStartPoint = e.GetPosition(designerBox);
                        
                        // Auto scroll runs only for a pure-pan drag. Normal drags never start the
                        // timer.
                        if (state._IsPanning)
                        {
                            DispatcherTimer timer = state._Timer;
                            if (timer != null)
                                timer.Start();

                            state._SetCurrentStatus(PanToolState.PanStatus.StartPan);
                        }
                        else
                        {
                            state._SetCurrentStatus(PanToolState.PanStatus.StartPanAndResize);
                        }

                        // Capturing the mouse keeps move and button-up events reaching the canvas
                        // when the pointer leaves it. ReleaseMouseCapture on button-up undoes
                        // this.
                        designerCanvas.CaptureMouse();
                        // Marking the press handled keeps other handlers from treating it as a
                        // selection or a click.
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Called when the <see cref="DesignerCanvas"/> the mouse is moved on.
        /// </summary>
        /// <param name="sender">The <see cref="DesignerCanvas"/> the mouse is being moved on.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> being raised.</param>
        private void OnDesignerCanvasMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Handled == false)
            {
                DesignerCanvas designerCanvas = (DesignerCanvas)sender;
                DesignerBox designerBox = VisualTreeHelper.FindParent<DesignerBox>(designerCanvas, null);
                if (designerBox != null)
                {
                    PanToolState state = DesignerBoxTool.GetState(designerBox) as PanToolState;
                    if (state != null)
                    {
                        if (state._DragStartPoint != null)
                        {
                            Point dragStartPoint = state._DragStartPoint.Value;
                            Point currentPoint = e.GetPosition(designerBox);

                            MouseEventHandler defferedHanding = null;
                            // This handler runs once and then removes itself. It marks the next
                            // PreviewMouseMove on the canvas as handled, so other canvas handlers
                            // do not act on the move that follows a pan step. Each drag move adds
                            // a new one, and the next preview event removes it.
                            defferedHanding = (object defferedSender, MouseEventArgs defferedEventArgs) =>
                            {
                                designerCanvas.PreviewMouseMove -= defferedHanding;
                                defferedEventArgs.Handled = true;
                            };
                            designerCanvas.PreviewMouseMove += defferedHanding;


                            bool panningModeActive = state._IsPanning;
                            if (panningModeActive)
                            {
                                // The delta is start minus current, so dragging 10 px to the right
                                // gives X = -10. The viewport follows the pointer, and the second
                                // argument tells _Pan that pure panning is active.
                                designerBox._Pan(new Vector(dragStartPoint.X - currentPoint.X, dragStartPoint.Y - currentPoint.Y), panningModeActive);
                                // The start point moves to the current point so each move pans
                                // only by the distance since the last event. Without this, the pan
                                // would grow on every move.
                                state._DragStartPoint = currentPoint;
                                state._SetCurrentStatus(PanToolState.PanStatus.Panning);
                            }
                            else
                            {
                                // A drag in the normal mode needs the left button still down and a
                                // drag gesture from the start point. A press with no movement
                                // therefore never pans.
                                if (e.LeftButton == MouseButtonState.Pressed && VisualTreeHelper.IsDragGesture(dragStartPoint, currentPoint, 1))
                                {
                                    // Holding Ctrl during a normal drag makes it a pure pan. This
                                    // matches the pan cursor chosen in OnQueryCursor.
                                    panningModeActive = (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control;
                                    designerBox._Pan(new Vector(dragStartPoint.X - currentPoint.X, dragStartPoint.Y - currentPoint.Y), panningModeActive);
                                    state._DragStartPoint = currentPoint;
                                    if (panningModeActive)
                                        state._SetCurrentStatus(PanToolState.PanStatus.Panning);
                                    else
                                        state._SetCurrentStatus(PanToolState.PanStatus.PanningAndResizing);
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Called when the left mouse button is released on the <see cref="DesignerCanvas"/>.
        /// </summary>
        /// <param name="sender">The <see cref="DesignerCanvas"/> the button was released on.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> being raised.</param>
        private void OnDesignerCanvasMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (e.Handled == false)
            {
                DesignerCanvas designerCanvas = (DesignerCanvas)sender;
                DesignerBox designerBox = VisualTreeHelper.FindParent<DesignerBox>(designerCanvas, null);
                if (designerBox != null)
                {
                    PanToolState state = DesignerBoxTool.GetState(designerBox) as PanToolState;
                    if (state != null)
                    {
                        // Only a release that ends a drag started on this canvas is handled. Other
                        // releases pass through.
                        if (state._DragStartPoint != null)
                        {
                            state._DragStartPoint = null;
                            if (state._IsPanning)
                            {
                                DispatcherTimer timer = state._Timer;
                                if (timer != null)
                                    timer.Stop();

                                state._SetCurrentStatus(PanToolState.PanStatus.PanMode);
                            }
                            else
                            {
                                state._SetCurrentStatus(PanToolState.PanStatus.PanAndResizeMode);
                            }
                            designerCanvas.ReleaseMouseCapture();
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when the mouse is double clicled.
        /// </summary>
        /// <param name="sender">The object that raised this event.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/>.</param>
        private void OnPreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double clicks are swallowed, so designer actions tied to them do not run while the
            // tool is active.
            e.Handled = true;
        }

        /// <summary>
        /// Called when mouse right button is up.
        /// </summary>
        /// <param name="sender">The object that raised this event.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/>.</param>
        private void OnPreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Called when mouse dwheel is scrolling.
        /// </summary>
        /// <param name="sender">The object that raised this event.</param>
        /// <param name="e">The <see cref="MouseWheelEventArgs"/>.</param>
        private void OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The mouse wheel is swallowed, so wheel scrolling and zooming are blocked while the
            // tool is active.
            e.Handled = true;
        }

        /// <summary>
        /// Called when a key is up on the keyboard.
        /// </summary>
        /// <param name="sender">The object that raised this event.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/>.</param>
        private void OnPreviewKeyUp(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Called when a key is down on the keyboard.
        /// </summary>
        /// <param name="sender">The object that raised this event.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/>.</param>
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // All key presses on the canvas are swallowed while the tool is active.
            e.Handled = true;
        }

        /// <summary>
        /// Called when mouse left button is down.
        /// </summary>
        /// <param name="sender">The object that raised this event.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/>.</param>
        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A left press on the box outside the canvas is swallowed, so it does not start
            // another action.
            e.Handled = true;
        }

        /// <summary>
        /// Called when the mouse is being moved.
        /// </summary>
        /// <param name="sender">The object that raised this event.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/>.</param>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Called when mouse left button is up.
        /// </summary>
        /// <param name="sender">The object that raised this event.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/>.</param>
        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Called when an option is clicked in the <see cref="DesignerBox"/>.
        /// </summary>
        /// <param name="sender">The object that raised this event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/>.</param>
        private void OnItemClicked(object sender, RoutedEventArgs e)
        {
            // Handled is set to false so the item click keeps routing to other handlers.
            e.Handled = false;
        }

        /// <summary>
        /// Called when an option drag is being started in the <see cref="DesignerBox"/>.
        /// </summary>
        /// <param name="sender">The object that raised this event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/>.</param>
        private void OnItemDragBegin(object sender, RoutedEventArgs e)
        {
            e.Handled = false;
        }

        /// <summary>
        /// Called when an option drag is being ended in the <see cref="DesignerBox"/>.
        /// </summary>
        /// <param name="sender">The object that raised this event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/>.</param>
        private void OnItemDragEnd(object sender, RoutedEventArgs e)
        {
            e.Handled = false;
        }


        #endregion


        #region weak events

        /// <summary>
        /// Called when a given weak event is being received.
        /// </summary>
        /// <param name="managerType">The type of the manager raising this event.</param>
        /// <param name="sender">The object that raised this event.</param>
        /// <param name="e">The <see cref="EventArgs"/>.</param>
        /// <returns>True if the event have been handled, false otherwise.</returns>
        /// <remarks>This function is not called if the <paramref name="sender"/> doesn't have any
        /// tool <see cref="DesignerBoxToolState"/> attached to it.</remarks>
        protected override bool OnReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (typeof(UIElement.MouseLeftButtonDownWeakEventManager) == managerType)
            {
                // The same managers are registered on both the box and the canvas, so the sender
                // type decides which handler runs. The box handlers only swallow the event, while
                // the canvas handlers do the panning.
                if (sender is DesignerBox)
                {
                    OnMouseLeftButtonDown(sender, (MouseButtonEventArgs)(object)e);
                    return true;
                }
                else if (sender is DesignerCanvas)
                {
                    OnDesignerCanvasMouseLeftButtonDown(sender, (MouseButtonEventArgs)(object)e);
                    return true;
                }
            }
            if (typeof(UIElement.MouseMoveWeakEventManager) == managerType)
            {
                if (sender is DesignerBox)
                {
                    OnMouseMove(sender, (MouseEventArgs)(object)e);
                    return true;
                }
                else if (sender is DesignerCanvas)
                {
                    OnDesignerCanvasMouseMove(sender, (MouseEventArgs)(object)e);
                    return true;
                }
            }
            else if (typeof(UIElement.MouseLeftButtonUpWeakEventManager) == managerType)
            {
                if (sender is DesignerBox)
                {
                    OnMouseLeftButtonUp(sender, (MouseButtonEventArgs)(object)e);
                    return true;
                }
                else if (sender is DesignerCanvas)
                {
                    OnDesignerCanvasMouseLeftButtonUp(sender, (MouseButtonEventArgs)(object)e);
                    return true;
                }
            }
            else if (typeof(Designer.Events.DesignerBox.ItemClickedWeakEventManager) == managerType)
            {
                OnItemClicked(sender, (RoutedEventArgs)(object)e);
                return true;
            }
            else if (typeof(Designer.Events.DesignerBox.ItemDragBeginWeakEventManager) == managerType)
            {
                OnItemDragBegin(sender, (RoutedEventArgs)(object)e);
                return true;
            }
            else if (typeof(Designer.Events.DesignerBox.ItemDragEndWeakEventManager) == managerType)
            {
                OnItemDragEnd(sender, (RoutedEventArgs)(object)e);
                return true;
            }
            else if (typeof(Control.PreviewMouseDoubleClickWeakEventManager) == managerType)
            {
                OnPreviewMouseDoubleClick(sender, (MouseButtonEventArgs)(object)e);
                return true;
            }
            else if (typeof(UIElement.MouseDownWeakEventManager) == managerType)
            {
                OnDesignerCanvasMouseDown(sender, (MouseButtonEventArgs)(object)e);
                return true;
            }
            else if (typeof(UIElement.QueryCursorWeakEventManager) == managerType)
            {
                OnQueryCursor(sender, (QueryCursorEventArgs)(object)e);
                return true;
            }
            else if (typeof(UIElement.PreviewKeyDownWeakEventManager) == managerType)
            {
                OnPreviewKeyDown(sender, (KeyEventArgs)(object)e);
                return true;
            }
            else if (typeof(UIElement.PreviewKeyUpWeakEventManager) == managerType)
            {
                OnPreviewKeyUp(sender, (KeyEventArgs)(object)e);
                return true;
            }
            else if (typeof(UIElement.PreviewMouseRightButtonUpWeakEventManager) == managerType)
            {
                OnPreviewMouseRightButtonUp(sender, (MouseButtonEventArgs)(object)e);
                return true;
            }
            else if (typeof(UIElement.PreviewMouseWheelWeakEventManager) == managerType)
            {
                OnPreviewMouseWheel(sender, (MouseWheelEventArgs)(object)e);
                return true;
            }
            // Events not listed here go to the base tool.
            return base.OnReceiveWeakEvent(managerType, sender, e);
        }


        /// <summary>
        /// Starts listening to events.
        /// </summary>
        /// <param name="designerBox">The <see cref="DesignerBox"/> to start listening to.</param>
        /// <param name="designerCanvas">The <see cref="DesignerCanvas"/> to start listening to.</param>
        private void StartListenToAllEvents(DesignerBox designerBox, DesignerCanvas designerCanvas)
        {
            // Removing the listeners first keeps a repeated attach from registering each handler
            // twice.
            this.StopListenToAllEvents(designerBox, designerCanvas);
            
            UIElement.MouseLeftButtonDownWeakEventManager.AddListener(designerBox, this);
            UIElement.MouseMoveWeakEventManager.AddListener(designerBox, this);
            UIElement.MouseLeftButtonUpWeakEventManager.AddListener(designerBox, this);
            Control.PreviewMouseDoubleClickWeakEventManager.AddListener(designerBox, this);
            UIElement.QueryCursorWeakEventManager.AddListener(designerBox, this);

            Designer.Events.DesignerBox.ItemClickedWeakEventManager.AddListener(designerBox, this);
            Designer.Events.DesignerBox.ItemDragBeginWeakEventManager.AddListener(designerBox, this);
            Designer.Events.DesignerBox.ItemDragEndWeakEventManager.AddListener(designerBox, this);

            if (designerCanvas != null)
            {
                UIElement.MouseMoveWeakEventManager.AddListener(designerCanvas, this);
                UIElement.MouseLeftButtonDownWeakEventManager.AddListener(designerCanvas, this);
                UIElement.MouseLeftButtonUpWeakEventManager.AddListener(designerCanvas, this);
                UIElement.MouseDownWeakEventManager.AddListener(designerCanvas, this);
                UIElement.PreviewKeyDownWeakEventManager.AddListener(designerCanvas, this);
                UIElement.PreviewKeyUpWeakEventManager.AddListener(designerCanvas, this);
                UIElement.PreviewMouseRightButtonUpWeakEventManager.AddListener(designerCanvas, this);
                UIElement.PreviewMouseWheelWeakEventManager.AddListener(designerCanvas, this);
            }
        }

        /// <summary>
        /// Stops listening to events.
        /// </summary>
        /// <param name="designerBox">The <see cref="DesignerBox"/> to stop listening to.</param>
        /// <param name="designerCanvas">The <see cref="DesignerCanvas"/> to stop listening to.</param>
        private void StopListenToAllEvents(DesignerBox designerBox, DesignerCanvas designerCanvas)
        {
            UIElement.MouseLeftButtonDownWeakEventManager.RemoveListener(designerBox, this);
            UIElement.MouseMoveWeakEventManager.RemoveListener(designerBox, this);
            UIElement.MouseLeftButtonUpWeakEventManager.RemoveListener(designerBox, this);
            Control.PreviewMouseDoubleClickWeakEventManager.RemoveListener(designerBox, this);
            UIElement.QueryCursorWeakEventManager.RemoveListener(designerBox, this);

            Designer.Events.DesignerBox.ItemClickedWeakEventManager.RemoveListener(designerBox, this);
            Designer.Events.DesignerBox.ItemDragBeginWeakEventManager.RemoveListener(designerBox, this);
            Designer.Events.DesignerBox.ItemDragEndWeakEventManager.RemoveListener(designerBox, this);

            if (designerCanvas != null)
            {
                UIElement.MouseMoveWeakEventManager.RemoveListener(designerCanvas, this);
                UIElement.MouseLeftButtonDownWeakEventManager.RemoveListener(designerCanvas, this);
                UIElement.MouseLeftButtonUpWeakEventManager.RemoveListener(designerCanvas, this);
                UIElement.MouseDownWeakEventManager.RemoveListener(designerCanvas, this);
                UIElement.PreviewKeyDownWeakEventManager.RemoveListener(designerCanvas, this);
                UIElement.PreviewKeyUpWeakEventManager.RemoveListener(designerCanvas, this);
                UIElement.PreviewMouseRightButtonUpWeakEventManager.RemoveListener(designerCanvas, this);
                UIElement.PreviewMouseWheelWeakEventManager.RemoveListener(designerCanvas, this);
            }
        }

        #endregion


        #region resource keys

        private static readonly ComponentResourceKey m_CursorPanKey = new ComponentResourceKey(typeof(PanTool), "CURSOR_Expand");
        private static readonly ComponentResourceKey m_CursorNormalKey = new ComponentResourceKey(typeof(PanTool), "CURSOR_Normal");
        private static readonly ComponentResourceKey m_CursorGrabKey = new ComponentResourceKey(typeof(PanTool), "CURSOR_Pan");

        #endregion

        #endregion
    }
}
