/*
 * Turns mouse input on a DesignerBox's inner DesignerCanvas into changes of the box's Zoom and
 * scroll offsets. Attaching finds the canvas, subscribes this tool through weak event managers and
 * sets the per-box ZoomToolState to Idle; OnReceiveWeakEvent then routes each manager type to one
 * handler. A left press stores a drag start point and captures the mouse; a move past the drag
 * gesture draws a rubberband adorner; the left release zooms to that rectangle, or steps in by
 * DEFAULT_ZOOM_INCREMENT at the click. A right release steps out, and the wheel scales by its
 * delta. Key and generic mouse previews on the canvas are all marked handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Documents;
using DalroVio.Windows;
using VisualTreeHelper = DalroVio.Windows.VisualTreeHelper;
using DalroVio.Controls.Designer.Adorners;
using DalroVio.Controls.Events.UIElement;

namespace DalroVio.Controls.Designer.Tools
{
    //################################################################
    #region class ZoomTool
    //################################################################

    public class ZoomTool : DesignerBoxTool
    {
        //------------------------------------------------------------
        #region Resources

        private static readonly ComponentResourceKey m_CursorNormalKey
            = new ComponentResourceKey(typeof(ZoomTool), "CURSOR_Normal");
        /// <summary>
        /// OnQueryCursor looks these keys up in the current application's resources; a key with no
        /// Cursor resource behind it leaves e.Cursor unchanged.
        /// </summary>
        private static readonly ComponentResourceKey m_CursorZoomInKey
            = new ComponentResourceKey(typeof(ZoomTool), "CURSOR_In");
        private static readonly ComponentResourceKey m_CursorZoomOutKey
            = new ComponentResourceKey(typeof(ZoomTool), "CURSOR_Out");

        #endregion
        //------------------------------------------------------------
        #region Resource Getters

        public static ComponentResourceKey CursorNormalKey
        {
            get { return m_CursorNormalKey; }
        }

        /// <summary>
        /// Public, so that resources can be defined under keys equal to the ones the tool searches
        /// for.
        /// </summary>
        public static ComponentResourceKey CursorZoomInKey
        {
            get { return m_CursorZoomInKey; }
        }

        public static ComponentResourceKey CursorZoomOutKey
        {
            get { return m_CursorZoomOutKey; }
        }

        #endregion
        //------------------------------------------------------------
        #region Rubberband Style

        public static readonly DependencyProperty RubberbandStyleProperty =
            DependencyProperty.RegisterAttached("RubberbandStyle",
                                                typeof(Style),
                                                typeof(ZoomTool),
                                                new UIPropertyMetadata(null));

        /// <summary>
        /// Read only in TryUpdateRubberband, when a new rubberband adorner is created; the default
        /// null leaves the adorner with no explicit style.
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
        //------------------------------------------------------------
        #region Constructor

        public ZoomTool()
        {
        }

        #endregion
        //------------------------------------------------------------
        #region State

        protected override DesignerBoxToolState OnCreateState()
        {
            // Every handler casts GetState's result to ZoomToolState and does nothing when that
            // cast fails, so this is the state they all share for one box.
            return new ZoomToolState(this);
        }

        #endregion
        //------------------------------------------------------------
        #region Attached/Detached

        protected override void OnAttachedTo(DesignerBox designerBox)
        {
            // If no DesignerCanvas is found below the box, nothing is subscribed and the tool does
            // not react to input on that box.
            DesignerCanvas designerCanvas = VisualTreeHelper.FindChild<DesignerCanvas>(designerBox);
            if (designerCanvas != null)
            {
                // Events are subscribed only when the box's state is a ZoomToolState, since every
                // handler depends on it.
                ZoomToolState state = GetState(designerBox) as ZoomToolState;
                if (state != null)
                {
                    // Hooks-up onto UIElement events.
                    StartListenToAllEvents(designerCanvas);

                    // Sets current status.
                    state._SetCurrentStatus(ZoomToolState.ZoomStatus.Idle);
                }
            }
        }

        /// <summary>
        /// Only unsubscribes; the state, any rubberband on the ItemsPresenter and any mouse capture
        /// are left as they are.
        /// </summary>
        protected override void OnDetachedFrom(DesignerBox designerBox)
        {
            DesignerCanvas designerCanvas = VisualTreeHelper.FindChild<DesignerCanvas>(designerBox);
            if (designerCanvas != null)
            {
                // Unhooks from UIElement events.
                StopListenToAllEvents(designerCanvas);
            }
        }

        #endregion
        //------------------------------------------------------------
        #region UIElement Event Handler

        private void OnQueryCursor(object sender, QueryCursorEventArgs e)
        {
            // The cast holds because StartListenToAllEvents registers this tool only on
            // DesignerCanvas instances.
            DesignerCanvas designerCanvas = (DesignerCanvas)sender;

            // Zoom in
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // The left button is checked first, so with both buttons down the zoom-in cursor
                // wins; without a running Application the lookup yields null and no cursor is set.
                Cursor zoomInCursor = Application.Current?.TryFindResource(m_CursorZoomInKey) as Cursor;
                if (zoomInCursor != null)
                {
                    e.Cursor = zoomInCursor;
                }
            }

            // Zooming out
            else if (e.RightButton == MouseButtonState.Pressed)
            {
                Cursor zoomOutCursor = Application.Current?.TryFindResource(m_CursorZoomOutKey) as Cursor;
                if (zoomOutCursor != null)
                {
                    e.Cursor = zoomOutCursor;
                }
            }

            // Normal
            else
            {
                // Even when no cursor resource is found, the event is still marked handled below,
                // so the query stops at the canvas.
                Cursor normalCursor = Application.Current?.TryFindResource(m_CursorNormalKey) as Cursor;
                if (normalCursor != null)
                {
                    e.Cursor = normalCursor;
                }
            }

            // Handles all external events.
            e.Handled = true;
        }

        /// <summary>
        /// Starts a zoom-out gesture: the status becomes ZoomingOut and the canvas captures the
        /// mouse so the matching button-up reaches it even when the pointer has left the canvas.
        /// Skipped if an earlier handler already marked the event handled.
        /// </summary>
        private void OnPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!e.Handled)
            {
                DesignerCanvas designerCanvas = (DesignerCanvas)sender;

                DesignerBox designerBox = VisualTreeHelper.FindParent<DesignerBox>(designerCanvas);
                if (designerBox != null)
                {
                    ZoomToolState state = GetState(designerBox) as ZoomToolState;
                    if (state != null)
                    {
                        state._SetCurrentStatus(ZoomToolState.ZoomStatus.ZoomingOut);

                        designerCanvas.CaptureMouse();

                        // Does not propagate.
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Completes the zoom-out gesture at the release position, then returns the status to Idle
        /// and releases the capture taken on button-down. Nothing happens when the box has no
        /// ItemsPresenter.
        /// </summary>
        private void OnPreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!e.Handled)
            {
                DesignerCanvas designerCanvas = (DesignerCanvas)sender;

                DesignerBox designerBox = VisualTreeHelper.FindParent<DesignerBox>(designerCanvas);
                if (designerBox != null)
                {
                    ZoomToolState state = GetState(designerBox) as ZoomToolState;
                    if (state != null)
                    {
                        FrameworkElement itemsPresenter = designerBox.ItemsPresenter;
                        if (itemsPresenter != null)
                        {
                            // Positions are taken relative to the ItemsPresenter, the same space
                            // ZoomTo uses when it computes scroll offsets.
                            Point point = e.GetPosition(itemsPresenter);

                            // Zooms out.
                            CompleteZoomOut(designerBox, state, point);

                            state._SetCurrentStatus(ZoomToolState.ZoomStatus.Idle);

                            designerCanvas.ReleaseMouseCapture();

                            // Does not propagate.
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a zoom-in gesture. The press point becomes the drag start, the canvas gets
        /// keyboard focus so that key events route through it (where the key preview handlers mark
        /// them handled), the status becomes ZoomingIn and the mouse is captured until the left
        /// button is released.
        /// </summary>
        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!e.Handled)
            {
                DesignerCanvas designerCanvas = (DesignerCanvas)sender;

                DesignerBox designerBox = VisualTreeHelper.FindParent<DesignerBox>(designerCanvas);
                if (designerBox != null)
                {
                    ZoomToolState state = GetState(designerBox) as ZoomToolState;
                    if (state != null)
                    {
                        FrameworkElement itemsPresenter = designerBox.ItemsPresenter;
                        if (itemsPresenter != null)
                        {
                            Point point = e.GetPosition(itemsPresenter);

                            // A non-null _DragStartPoint marks a left press in progress:
                            // OnMouseMove and OnPreviewMouseLeftButtonUp both require it, and
                            // CompleteZoomIn clears it.
                            state._DragStartPoint = point;

                            Keyboard.Focus(designerCanvas);

                            state._SetCurrentStatus(ZoomToolState.ZoomStatus.ZoomingIn);

                            designerCanvas.CaptureMouse();

                            // Does not propagate.
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the rubberband while the left button is held after a press handled by this tool.
        /// It needs a stored drag start and a ScrollViewer; without the ScrollViewer no rubberband
        /// is drawn, and the release zooms in by one step instead.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (!e.Handled)
            {
                DesignerCanvas designerCanvas = (DesignerCanvas)sender;

                DesignerBox designerBox = VisualTreeHelper.FindParent<DesignerBox>(designerCanvas);
                if (designerBox != null)
                {
                    ZoomToolState state = GetState(designerBox) as ZoomToolState;
                    if (state != null)
                    {
                        if (e.LeftButton == MouseButtonState.Pressed)
                        {
                            if (state._DragStartPoint != null &&
                                designerBox.ScrollViewer != null)
                            {
                                FrameworkElement itemsPresenter = designerBox.ItemsPresenter;
                                if (itemsPresenter != null)
                                {
                                    Point startPoint = (Point)state._DragStartPoint;
                                    Point endPoint = e.GetPosition(itemsPresenter);

                                    // Until IsDragGesture reports true for the start and current
                                    // points, nothing is drawn; once _IsDragging is set the check
                                    // is skipped, so moving back near the start keeps the
                                    // rubberband.
                                    if (state._IsDragging || VisualTreeHelper.IsDragGesture(startPoint, endPoint))
                                    {
                                        state._IsDragging = true;

                                        // Tries adding/updating rubberband.
                                        TryUpdateRubberband(designerBox, state, startPoint, endPoint);

                                        // Overrides whatever status TryUpdateRubberband just set,
                                        // so this path always ends in ZoomAreaIn.
                                        state._SetCurrentStatus(ZoomToolState.ZoomStatus.ZoomAreaIn);

                                        // Does not propagate.
                                        e.Handled = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Completes the zoom-in gesture. It acts only when a drag start is stored, so a left
        /// release not preceded by this tool's left press is ignored.
        /// </summary>
        private void OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!e.Handled)
            {
                DesignerCanvas designerCanvas = (DesignerCanvas)sender;

                DesignerBox designerBox = VisualTreeHelper.FindParent<DesignerBox>(designerCanvas);
                if (designerBox != null)
                {
                    ZoomToolState state = GetState(designerBox) as ZoomToolState;
                    if (state != null)
                    {
                        if (state._DragStartPoint != null)
                        {
                            FrameworkElement itemsPresenter = designerBox.ItemsPresenter;
                            if (itemsPresenter != null)
                            {
                                Point endPoint = e.GetPosition(itemsPresenter);
                                // Without a drag, the start point is replaced by the end point so
                                // CompleteZoomIn sees equal points and does a single step.
                                // Example: press at (40,40), release at (42,41) without passing
                                // the drag gesture: both points become (42,41) and Zoom grows by
                                // 0.1 around (42,41).
                                Point startPoint = state._IsDragging
                                                 ? (Point)state._DragStartPoint
                                                 : endPoint;

                                // Reset before zooming, so the next press starts with the drag
                                // threshold checked again.
                                state._IsDragging = false;

                                // Zooms in.
                                CompleteZoomIn(designerBox, designerCanvas, state, startPoint, endPoint);

                                state._SetCurrentStatus(ZoomToolState.ZoomStatus.Idle);

                                designerCanvas.ReleaseMouseCapture();

                                // Does not propagate.
                                e.Handled = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Wheel zoom: a positive delta zooms in and a negative one zooms out, e.g. -120 gives
        /// -0.1. With a ScrollViewer and ItemsPresenter the zoom is centred on the pointer;
        /// otherwise Zoom changes with no scrolling.
        /// </summary>
        private void OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (!e.Handled)
            {
                DesignerCanvas designerCanvas = (DesignerCanvas)sender;

                DesignerBox designerBox = VisualTreeHelper.FindParent<DesignerBox>(designerCanvas);
                if (designerBox != null)
                {
                    // e.Delta is divided as a double, so partial notches scale proportionally:
                    // a delta of 120 gives one step of 0.1, 240 gives 0.2, and a delta under 120
                    // in size (as some precision wheels send) gives a matching fraction of a step.
                    double zoomDelta = e.Delta / 120.0 * DEFAULT_ZOOM_INCREMENT;
                    ScrollViewer scrollViewer = designerBox.ScrollViewer;
                    FrameworkElement itemsPresenter = designerBox.ItemsPresenter;

                    if (scrollViewer != null && itemsPresenter != null)
                    {
                        ZoomTo(designerBox, scrollViewer, zoomDelta, e.GetPosition(itemsPresenter));
                    }
                    else
                    {
                        ZoomBy(designerBox, zoomDelta);
                    }

                    // Does not propagate.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Swallows every mouse-up on the canvas, so it does not travel further once this tool is
        /// attached.
        /// </summary>
        private void OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Does not propagate.
            e.Handled = true;
        }

        /// <summary>
        /// Swallows every mouse-down on the canvas.
        /// </summary>
        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Does not propagate.
            e.Handled = true;
        }

        /// <summary>
        /// Swallows key-up events on the canvas, so keys pressed while the canvas has focus reach
        /// no later handler.
        /// </summary>
        private void OnPreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Does not propagate.
            e.Handled = true;
        }

        /// <summary>
        /// Swallows key-down events on the canvas, the same way as key-up.
        /// </summary>
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Does not propagate.
            e.Handled = true;
        }

        #endregion
        //------------------------------------------------------------
        #region Helpers

        private void CompleteZoomOut(DesignerBox designerBox, ZoomToolState state, Point point)
        {
            // Steps out by DEFAULT_ZOOM_INCREMENT. With a ScrollViewer the release point is
            // scrolled to the middle of the viewport; otherwise only Zoom changes.
            ScrollViewer scrollViewer = designerBox.ScrollViewer;
            if (scrollViewer != null)
            {
                // Zooms relative to the area
                ZoomTo(designerBox, scrollViewer, -DEFAULT_ZOOM_INCREMENT, point);
            }
            else
            {
                // Zooms at the designer's center
                ZoomBy(designerBox, -DEFAULT_ZOOM_INCREMENT);
            }
        }

        /// <summary>
        /// The drag start is cleared first, so a later mouse move without a new left press cannot
        /// draw a rubberband; the rubberband is removed before zooming.
        /// </summary>
        private void CompleteZoomIn(DesignerBox designerBox, DesignerCanvas designerCanvas, ZoomToolState state,
                                    Point startPoint, Point endPoint)
        {
            // Resets drag-start point.
            state._DragStartPoint = null;

            // Removes rubberband if present.
            TryRemoveRubberband(designerBox);

            ScrollViewer scrollViewer = designerBox.ScrollViewer;
            if (scrollViewer != null)
            {
                // Points differ only after a real drag (see OnPreviewMouseLeftButtonUp). Example:
                // a drag from (50,40) to (150,90) zooms to that rectangle, while a plain click
                // steps in by 0.1 at the click point.
                if (startPoint != endPoint)
                {
                    // Zooms in to the specified area.
                    ZoomTo(designerBox, scrollViewer, startPoint, endPoint);
                }
                else
                {
                    // Zooms in relative to the area
                    ZoomTo(designerBox, scrollViewer, DEFAULT_ZOOM_INCREMENT, endPoint);
                }
            }
            else
            {
                // Zooms in at the designer's center
                ZoomBy(designerBox, DEFAULT_ZOOM_INCREMENT);
            }
        }

        /// <summary>
        /// Used when there is no ScrollViewer: it only changes Zoom, and the offsets are not
        /// adjusted.
        /// </summary>
        private void ZoomBy(DesignerBox designerBox, double zoomIncrement)
        {
            designerBox.Zoom += zoomIncrement;
        }

        /// <summary>
        /// Steps Zoom by zoomIncrement and scrolls so that point lands in the middle of the
        /// viewport. Zoom is read back after the set, so if the setter does not take the new value
        /// the comparison sees no change and no scrolling is done, and ratio reflects the zoom
        /// actually applied. Example: Zoom 1.0 to 1.1, point (200,100), viewport 400x300: ratio
        /// 1.1, offsets 220-200 = 20 and 110-150 = -40.
        /// </summary>
        private void ZoomTo(DesignerBox designerBox, ScrollViewer scrollViewer, double zoomIncrement, Point point)
        {
            double oldZoom = designerBox.Zoom;
            designerBox.Zoom += zoomIncrement;
            if (oldZoom != designerBox.Zoom)
            {
                double ratio = designerBox.Zoom / oldZoom;
                Point oldOffset = new Point(point.X * ratio - (scrollViewer.ViewportWidth * 0.5),
                                            point.Y * ratio - (scrollViewer.ViewportHeight * 0.5));

                scrollViewer.ScrollToHorizontalOffset(oldOffset.X);
                scrollViewer.ScrollToVerticalOffset(oldOffset.Y);
            }
        }

        /// <summary>
        /// Zooms so that the selected rectangle fills the viewport along its larger side, in
        /// absolute units. Example: a selection of 100x50 in a 400x300 viewport uses the width, so
        /// the ratio is 4 and Zoom goes from 1 to 4; the other side is not compared with the
        /// viewport. Because CompleteZoomIn calls this only when the points differ, the chosen side
        /// is never zero: with a zero width the height is used.
        /// </summary>
        private void ZoomTo(DesignerBox designerBox, ScrollViewer scrollViewer, Point startPoint, Point endPoint)
        {
            double oldZoom = designerBox.Zoom;
            double ratio;
            double selectWidth = Math.Abs(endPoint.X - startPoint.X);
            double selectHeight = Math.Abs(endPoint.Y - startPoint.Y);

            if (selectWidth > selectHeight)
            {
                ratio = scrollViewer.ViewportWidth / selectWidth;
            }
            else
            {
                ratio = scrollViewer.ViewportHeight / selectHeight;
            }

            designerBox.Zoom *= ratio;
            if (oldZoom != designerBox.Zoom)
            {
                // Recomputed from the Zoom actually stored, in case the setter altered the
                // product.
                ratio = designerBox.Zoom / oldZoom;
                // The centre of the selection is scrolled to the middle of the viewport. Example:
                // start (50,40), end (150,90), ratio 4, viewport 400x300: centre (100,65), offsets
                // 400-200 = 200 and 260-150 = 110.
                Point point = new Point(Math.Min(startPoint.X, endPoint.X) + (selectWidth * 0.5),
                                           Math.Min(endPoint.Y, startPoint.Y) + (selectHeight * 0.5));
                Point oldOffset = new Point(point.X * ratio - (scrollViewer.ViewportWidth * 0.5),
                                            point.Y * ratio - (scrollViewer.ViewportHeight * 0.5));

                scrollViewer.ScrollToHorizontalOffset(oldOffset.X);
                scrollViewer.ScrollToVerticalOffset(oldOffset.Y);
            }
        }

        /// <summary>
        /// Reuses a rubberband already on the ItemsPresenter and only moves its end point.
        /// Otherwise it creates one anchored at startPoint, styled from RubberbandStyle, and adds
        /// it to the adorner layer. Returns false only when a new adorner is needed and the
        /// ItemsPresenter has no adorner layer; it returns true when there is no ItemsPresenter.
        /// </summary>
        private bool TryUpdateRubberband(DesignerBox designerBox, ZoomToolState state, Point startPoint, Point endPoint)
        {
            FrameworkElement itemsPresenter = designerBox.ItemsPresenter;
            if (itemsPresenter != null)
            {
                RubberbandAdorner rubberbandAdorner = RubberbandAdorner.GetRubberbandAdorner(itemsPresenter);
                if (rubberbandAdorner != null)
                {
                    rubberbandAdorner.EndPoint = endPoint;

                    state._SetCurrentStatus(ZoomToolState.ZoomStatus.ZoomingIn);
                }
                else
                {
                    AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(itemsPresenter);

                    if (adornerLayer != null)
                    {
                        rubberbandAdorner = new RubberbandAdorner(itemsPresenter, startPoint);
                        rubberbandAdorner.EndPoint = endPoint;
                        rubberbandAdorner.Style = GetRubberbandStyle(designerBox);
                        adornerLayer.Add(rubberbandAdorner);

                        state._SetCurrentStatus(ZoomToolState.ZoomStatus.ZoomAreaIn);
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
        /// Removes the rubberband from its adorner layer, returning true only when one was found on
        /// the ItemsPresenter.
        /// </summary>
        private bool TryRemoveRubberband(DesignerBox designerBox)
        {
            FrameworkElement itemsPresenter = designerBox.ItemsPresenter;
            if (itemsPresenter != null)
            {
                RubberbandAdorner rubberbandAdorner = RubberbandAdorner.GetRubberbandAdorner(itemsPresenter);
                if (rubberbandAdorner != null)
                {
                    ((AdornerLayer)rubberbandAdorner.Parent).Remove(rubberbandAdorner);
                    return true;
                }
            }

            return false;
        }
        #endregion
        //------------------------------------------------------------
        #region Weak Event Listener

        protected override bool OnReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            // PreviewKeyDownEvent
            if (typeof(PreviewKeyDownWeakEventManager) == managerType)
            {
                // Each branch casts e to the argument type of its event; sender is the
                // DesignerCanvas given to AddListener, which the handlers cast back.
                this.OnPreviewKeyDown(sender, (KeyEventArgs)e);
                return true;
            }

            // PreviewKeyUpEvent
            if (typeof(PreviewKeyUpWeakEventManager) == managerType)
            {
                this.OnPreviewKeyUp(sender, (KeyEventArgs)e);
                return true;
            }

            // PreviewMouseLeftButtonDownEvent
            if (typeof(PreviewMouseLeftButtonDownWeakEventManager) == managerType)
            {
                this.OnPreviewMouseLeftButtonDown(sender, (MouseButtonEventArgs)e);
                return true;
            }

            // PreviewMouseLeftButtonUpEvent
            if (typeof(PreviewMouseLeftButtonUpWeakEventManager) == managerType)
            {
                this.OnPreviewMouseLeftButtonUp(sender, (MouseButtonEventArgs)e);
                return true;
            }

            // PreviewMouseRightButtonDownEvent
            if (typeof(PreviewMouseRightButtonDownWeakEventManager) == managerType)
            {
                this.OnPreviewMouseRightButtonDown(sender, (MouseButtonEventArgs)e);
                return true;
            }

            // PreviewMouseRightButtonUpEvent
            if (typeof(PreviewMouseRightButtonUpWeakEventManager) == managerType)
            {
                this.OnPreviewMouseRightButtonUp(sender, (MouseButtonEventArgs)e);
                return true;
            }

            // PreviewMouseUpEvent
            if (typeof(PreviewMouseUpWeakEventManager) == managerType)
            {
                this.OnPreviewMouseUp(sender, (MouseButtonEventArgs)e);
                return true;
            }

            // PreviewMouseDownEvent
            if (typeof(PreviewMouseDownWeakEventManager) == managerType)
            {
                this.OnPreviewMouseDown(sender, (MouseButtonEventArgs)e);
                return true;
            }

            // PreviewMouseWheelEvent
            if (typeof(PreviewMouseWheelWeakEventManager) == managerType)
            {
                this.OnPreviewMouseWheel(sender, (MouseWheelEventArgs)e);
                return true;
            }

            // QueryCursorEvent
            if (typeof(QueryCursorWeakEventManager) == managerType)
            {
                this.OnQueryCursor(sender, (QueryCursorEventArgs)e);
                return true;
            }

            // MouseMoveEvent
            if (typeof(MouseMoveWeakEventManager) == managerType)
            {
                this.OnMouseMove(sender, (MouseEventArgs)e);
                return true;
            }

            // Manager types not registered by StartListenToAllEvents are passed to the base class.
            return base.OnReceiveWeakEvent(managerType, sender, e);
        }
        #endregion
        //------------------------------------------------------------
        #region Start Listen To Event

        private void StartListenToAllEvents(DesignerCanvas designerCanvas)
        {
            // Removing first keeps a repeated attach to the same canvas from registering this tool
            // twice, which would run every handler twice per event.
            StopListenToAllEvents(designerCanvas);

            // PreviewKeyDownEvent
            PreviewKeyDownWeakEventManager.AddListener(designerCanvas, this);

            // PreviewKeyUpEvent
            PreviewKeyUpWeakEventManager.AddListener(designerCanvas, this);

            // PreviewMouseLeftButtonDownEvent
            PreviewMouseLeftButtonDownWeakEventManager.AddListener(designerCanvas, this);

            // PreviewMouseLeftButtonUpEvent
            PreviewMouseLeftButtonUpWeakEventManager.AddListener(designerCanvas, this);

            // PreviewMouseRightButtonDownEvent
            PreviewMouseRightButtonDownWeakEventManager.AddListener(designerCanvas, this);

            // PreviewMouseRightButtonUpEvent
            PreviewMouseRightButtonUpWeakEventManager.AddListener(designerCanvas, this);

            // PreviewMouseUpEvent
            PreviewMouseUpWeakEventManager.AddListener(designerCanvas, this);

            // PreviewMouseDownEvent
            PreviewMouseDownWeakEventManager.AddListener(designerCanvas, this);

            // PreviewMouseWheelEvent
            PreviewMouseWheelWeakEventManager.AddListener(designerCanvas, this);

            // QueryCursorEvent
            QueryCursorWeakEventManager.AddListener(designerCanvas, this);

            // MouseMoveEvent
            MouseMoveWeakEventManager.AddListener(designerCanvas, this);
        }

        #endregion
        //------------------------------------------------------------
        #region Stop Listen To Event

        private void StopListenToAllEvents(DesignerCanvas designerCanvas)
        {
            // PreviewKeyDownEvent
            PreviewKeyDownWeakEventManager.RemoveListener(designerCanvas, this);

            // PreviewKeyUpEvent
            PreviewKeyUpWeakEventManager.RemoveListener(designerCanvas, this);

            // PreviewMouseLeftButtonDownEvent
            PreviewMouseLeftButtonDownWeakEventManager.RemoveListener(designerCanvas, this);

            // PreviewMouseLeftButtonUpEvent
            PreviewMouseLeftButtonUpWeakEventManager.RemoveListener(designerCanvas, this);

            // PreviewMouseRightButtonDownEvent
            PreviewMouseRightButtonDownWeakEventManager.RemoveListener(designerCanvas, this);

            // PreviewMouseRightButtonUpEvent
            PreviewMouseRightButtonUpWeakEventManager.RemoveListener(designerCanvas, this);

            // PreviewMouseUpEvent
            PreviewMouseUpWeakEventManager.RemoveListener(designerCanvas, this);

            // PreviewMouseDownEvent
            PreviewMouseDownWeakEventManager.RemoveListener(designerCanvas, this);

            // PreviewMouseWheelEvent
            PreviewMouseWheelWeakEventManager.RemoveListener(designerCanvas, this);

            // QueryCursorEvent
            QueryCursorWeakEventManager.RemoveListener(designerCanvas, this);

            // MouseMoveEvent
            MouseMoveWeakEventManager.RemoveListener(designerCanvas, this);
        }

        #endregion
        //------------------------------------------------------------
        #region Constants

        private const double DEFAULT_ZOOM_INCREMENT = 0.1;

        #endregion
    }

    #endregion
}
