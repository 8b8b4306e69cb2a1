using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DalroVio.Controls.Events.FrameworkElement;
using DalroVio.Controls.Events.UIElement;
using DalroVio.Extensions;
using IComparableExtensions = DalroVio.Extensions.IComparableExtensions;

namespace DalroVio.Controls
{
    /// <summary>
    /// Represents a splitter thumb that works with docked controls.
    /// The innovative part is the proportional resize.
    /// </summary>
    public class DockPanelSplitter : Thumb, System.Windows.IWeakEventListener
    {
        public static readonly DependencyProperty ProportionalResizeProperty =
            DependencyProperty.Register(
                nameof(ProportionalResize),
                typeof(bool),
                typeof(DockPanelSplitter),
                new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsRender, OnProportionalResizePropertyChanged));

        private static void OnProportionalResizePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Orientation is read-only to callers and is set only from the Dock change callback.
        /// </summary>
        private static readonly DependencyPropertyKey OrientationPropertyKey =
            DependencyProperty.RegisterReadOnly(
                nameof(Orientation),
                typeof(Orientation),
                typeof(DockPanelSplitter),
                new FrameworkPropertyMetadata(Orientation.Horizontal));

        public static readonly DependencyProperty OrientationProperty = OrientationPropertyKey.DependencyProperty;

        static DockPanelSplitter()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DockPanelSplitter),
                new FrameworkPropertyMetadata(typeof(DockPanelSplitter)));

            BackgroundProperty.OverrideMetadata(typeof(DockPanelSplitter),
                new FrameworkPropertyMetadata(System.Windows.Media.Brushes.Transparent));

            // Lock the DockProperty
            DockPanel.DockProperty.OverrideMetadata(typeof(DockPanelSplitter),
                new FrameworkPropertyMetadata(
                    Dock.Top,
                    FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsRender,
                    OnDockPropertyChanged));
        }

        /// <summary>
        /// Called when [dock property changed].
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnDockPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            DockPanelSplitter splitter = (DockPanelSplitter) obj;
            Dock dock = (Dock) e.NewValue;

            if (dock == Dock.Left || dock == Dock.Right)
            {
                splitter.Orientation = Orientation.Vertical;
            }
            else
            {
                splitter.Orientation = Orientation.Horizontal;
            }
        }

        public bool ProportionalResize
        {
            get => (bool) GetValue(ProportionalResizeProperty);
            set => SetValue(ProportionalResizeProperty, value);
        }

        public Orientation Orientation
        {
            get => (Orientation) GetValue(OrientationProperty);
            set => SetValue(OrientationPropertyKey, value);
        }

        /// <summary>
        /// Represents the Left-Right or Top-Down siblings of a <see cref="DockPanelSplitter"/>
        /// </summary>
        private class SibilingsCache
        {
            private readonly DockPanelSplitter m_Splitter;
            /// <summary>
            /// These are weak references, so the cache never keeps a removed sibling alive.
            /// </summary>
            private WeakReference m_Next;
            private WeakReference m_Previous;
            private bool m_IsInvalid = true;

            /// <summary>
            /// Initializes a new instance of the SibilingsCache class.
            /// </summary>
            /// <param name="splitter">The <see cref="DockPanelSplitter"/>.</param>
            public SibilingsCache(DockPanelSplitter? splitter)
            {
                if (splitter is null)
                {
                    throw new ArgumentNullException(nameof(splitter));
                }

                this.m_Previous = new WeakReference(null);
                this.m_Next = new WeakReference(null);
                this.m_Splitter = splitter;
                this.m_IsInvalid = true;
            }

            /// <summary>
            /// Gets a reference to the <see cref="FrameworkElement"/> which is followed by the <see cref="DockPanelSplitter"/>. This relationship is determined by
            /// the panel's children. Where the previous child's dock value is relative to the splitter.
            /// </summary>
            public FrameworkElement? Previous
            {
                get
                {
                    this.Ensure();
                    return this.m_Previous.Target as FrameworkElement;
                }
            }

            /// <summary>
            /// Gets a reference to the <see cref="FrameworkElement"/> that follows the <see cref="DockPanelSplitter"/>. This relationship is determined by
            /// the panel's children. Where the next child's dock value is relative to the splitter.
            /// </summary>
            public FrameworkElement? Next
            {
                get
                {
                    this.Ensure();
                    return this.m_Next.Target as FrameworkElement;
                }
            }

            /// <summary>
            /// Gets the <see cref="DockPanel"/> that owns the Splitter.
            /// </summary>
            public DockPanel? Panel => this.m_Splitter.Parent as DockPanel;

            /// <summary>
            /// Forces the siblings to be evaluated again, on the next request.
            /// </summary>
            public void Invalidate() => this.m_IsInvalid = true;

            /// <summary>
            /// Ensures that the siblings are current.
            /// </summary>
            public void Ensure()
            {
                // Siblings are recomputed lazily, only after Invalidate. OnVisualParentChanged and
                // every parent LayoutUpdated mark the cache stale, so reordering children is
                // picked up.
                if (this.m_IsInvalid)
                {
                    DockPanel? panel = this.Panel;
                    if (panel != null)
                    {
                        // Previous is the child just before the splitter in Children order, not a
                        // search by Dock value. If the splitter is first, Previous is null and
                        // dragging does nothing.
                        int index = panel.Children.IndexOf(this.m_Splitter);
                        this.m_Previous = index > 0 ? new WeakReference(panel.Children[index - 1]) : new WeakReference(null);

                        if (index + 1 < panel.Children.Count)
                        {
                            // A non-FrameworkElement next child is stored as null, so no room is
                            // reserved for it.
                            FrameworkElement? sibling = panel.Children[index + 1] as FrameworkElement;
                            this.m_Next = new WeakReference(sibling);
                        }
                        else
                        {
                            this.m_Next = new WeakReference(null);
                        }
                    }
                    else
                    {
                        this.m_Previous = new WeakReference(null);
                        this.m_Next = new WeakReference(null);
                    }

                    this.m_IsInvalid = false;
                }
            }
        }

        private readonly SibilingsCache m_Cache;

        /// <summary>
        /// Initializes a new instance of the <see cref="DockPanelSplitter"/> class.
        /// </summary>
        public DockPanelSplitter()
        {
            this.m_Cache = new SibilingsCache(this);

            // sign up for Thumb events
            this.DragDelta += this.OnDragDelta;
        }

        /// <summary>
        /// Weak event managers are used so the parent panel does not hold the splitter alive.
        /// Unknown manager types return false, as IWeakEventListener requires.
        /// </summary>
        bool System.Windows.IWeakEventListener.ReceiveWeakEvent(Type? managerType, object? sender, EventArgs e)
        {
            if (typeof(SizeChangedWeakEventManager).Equals(managerType))
            {
                this.OnParentSizeChanged(sender, (SizeChangedEventArgs) e);
                return true;
            }

            if (typeof(LayoutUpdatedWeakEventManager).Equals(managerType))
            {
                this.OnParentLayoutUpdated(sender, e);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Invoked when the Drag event is occuring.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">The <see cref="DragDeltaEventArgs" /> instance containing the event data.</param>
        private void OnDragDelta(object? sender, DragDeltaEventArgs e)
        {
            if (this.IsEnabled)
            {
                if (this.Orientation == Orientation.Horizontal)
                {
                    this.UpdateTargetHeightBy(e.VerticalChange);
                }
                else
                {
                    this.UpdateTargetWidthBy(e.HorizontalChange);
                }
            }

            // The drag is marked handled even when disabled, so ancestors never see splitter
            // drags.
            e.Handled = true;
        }

        /// <summary>
        /// Updates the Target's height by the specified delta. The <see cref="FrameworkElement.Height"/> property of the target is explicitly set.
        /// </summary>
        /// <param name="delta">The delta.</param>
        private void UpdateTargetHeightBy(double delta)
        {
            FrameworkElement? target = this.m_Cache.Previous;
            if (target != null)
            {
                // Dragging down moves the splitter toward the bottom. A top-docked target grows by
                // that delta, while a bottom-docked target shrinks by it, so the sign is flipped
                // for anything that is not Dock.Top.
                delta = DockPanel.GetDock(this) == Dock.Top ? delta : -delta;
                this.UpdateTargetHeight(target.ActualHeight + delta);
            }
        }

        /// <summary>
        /// Updates the Target's height to the specified height. The <see cref="FrameworkElement.Height"/> property of the target is explicitly set.
        /// </summary>
        /// <param name="height">The height.</param>
        private void UpdateTargetHeight(double height)
        {
            DockPanel? panel = this.m_Cache.Panel;
            FrameworkElement? previous = this.m_Cache.Previous;
            FrameworkElement? next = this.m_Cache.Next;

            // We are assuming that the Target is the next or previous sibling of the splitter
            // In the LayoutUpdated event we call Invalidate() on the cache to ensure this is correct.
            if (panel != null && previous != null)
            {
                // The reserve is the splitter's own height plus its vertical margins, so the
                // splitter always stays visible inside the panel.
                double minHeight = this.ActualHeight + this.Margin.Top + this.Margin.Bottom;
                if (next != null)
                {
                    // If there is something that follows the Target then ensure that there is enough room for it.
                    minHeight += next.MinHeight + next.Margin.Top + next.Margin.Bottom;
                }

                // The clamps apply in order: the target's own Min/MaxHeight first, then the room
                // left for the splitter and the next sibling, then zero. So the panel limit wins
                // over MinHeight. For example, a panel 300 high with 40 reserved caps a request of
                // 500 at 260.
                previous.Height = height.Clamp(previous.MinHeight, previous.MaxHeight).ClampMax(panel.ActualHeight - minHeight).ClampMin(0.0);
            }
        }

        /// <summary>
        /// Updates the Target's width by the specified delta. The <see cref="FrameworkElement.Width"/> property of the target is explicitly set.
        /// </summary>
        /// <param name="delta">The delta.</param>
        private void UpdateTargetWidthBy(double delta)
        {
            FrameworkElement? target = this.m_Cache.Previous;
            if (target != null)
            {
                // A right-docked target sits to the right of the splitter, so dragging right must
                // shrink it. Every other dock keeps the sign, e.g. a left-docked panel 200 wide
                // dragged by +15 becomes 215.
                delta = DockPanel.GetDock(this) == Dock.Right ? -delta : delta;
                this.UpdateTargetWidth(target.ActualWidth + delta);
            }
        }

        /// <summary>
        /// Updates the Target's width to the specified width. The <see cref="FrameworkElement.Width"/> property of the target is explicitly set.
        /// </summary>
        /// <param name="width">The width.</param>
        private void UpdateTargetWidth(double width)
        {
            DockPanel? panel = this.m_Cache.Panel;
            FrameworkElement? previous = this.m_Cache.Previous;
            FrameworkElement? next = this.m_Cache.Next;

            if (panel != null && previous != null)
            {
                // This variable holds a width despite its name. It is the horizontal reserve of
                // the splitter plus the next sibling.
                double minHeight = this.ActualWidth + this.Margin.Left + this.Margin.Right;
                if (next != null)
                {
                    minHeight += next.MinWidth + next.Margin.Left + next.Margin.Right;
                }

                previous.Width = width.Clamp(previous.MinWidth, previous.MaxWidth).ClampMax(panel.ActualWidth - minHeight).ClampMin(0.0);
            }
        }

        /// <summary>
        /// Invoked when the parent of this element in the visual tree is changed.
        /// </summary>
        /// <param name="oldParent">The old parent element.</param>
        protected override void OnVisualParentChanged(DependencyObject? oldParent)
        {
            base.OnVisualParentChanged(oldParent);

            // We're only interested in the parent being a DockPanel
            DockPanel? oldPanel = oldParent as DockPanel;
            if (oldPanel != null)
            {
                this.StopListenToLayoutUpdatedEvent(oldPanel);
                this.StopListenToSizeChangedEvent(oldPanel);
            }

            DockPanel? panel = this.Parent as DockPanel;
            if (panel != null)
            {
                this.StartListenToLayoutUpdatedEvent(panel);
                this.StartListenToSizeChangedEvent(panel);
            }

            this.m_Cache.Invalidate();
        }

        /// <summary>
        /// Invoked when the size of the parent changes.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">The <see cref="SizeChangedEventArgs" /> instance containing the event data.</param>
        private void OnParentSizeChanged(object? sender, SizeChangedEventArgs e)
        {
            DockPanel? panel = this.m_Cache.Panel;
            FrameworkElement? target = this.m_Cache.Previous;
            // Only the element before the splitter is resized. The panel's fill child absorbs the
            // rest.
            if (panel != null && target != null && this.ProportionalResize)
            {
                if (this.Orientation == Orientation.Horizontal && e.HeightChanged)
                {
                    // The target keeps the same share of the panel as before the resize. For
                    // example, a target 100 high in a 400 high panel that grows to 600 becomes
                    // 150. A previous height of 0 yields NaN or infinity, and that case is
                    // skipped.
                    double proportion = target.ActualHeight / e.PreviousSize.Height;
                    if (!double.IsNaN(proportion) && !double.IsInfinity(proportion))
                    {
                        this.UpdateTargetHeight(panel.ActualHeight * proportion);
                    }
                }
                else if (this.Orientation == Orientation.Vertical && e.WidthChanged)
                {
                    // The width equivalent of the height case: the old share of the previous width
                    // is applied to the new width, and a zero previous width is skipped.
                    double proportion = target.ActualWidth / e.PreviousSize.Width;
                    if (!double.IsNaN(proportion) && !double.IsInfinity(proportion))
                    {
                        this.UpdateTargetWidth(panel.ActualWidth * proportion);
                    }
                }
            }
        }

        /// <summary>
        /// Invoked when the layout of the document is updated. This event indicates new arrange information is available.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void OnParentLayoutUpdated(object? sender, EventArgs e)
        {
            this.m_Cache.Invalidate();
        }

        /// <summary>
        /// Starts listening to the parent's layout of the updated events.
        /// </summary>
        /// <param name="source">The source.</param>
        private void StartListenToLayoutUpdatedEvent(DockPanel source)
        {
            // Removing first makes a repeated start register only one listener, so the callbacks
            // never run twice.
            this.StopListenToLayoutUpdatedEvent(source);
            LayoutUpdatedWeakEventManager.AddListener(source, this);
        }

        /// <summary>
        /// Stops listening to the parent's layout of the updated events.
        /// </summary>
        /// <param name="source">The source.</param>
        private void StopListenToLayoutUpdatedEvent(DockPanel source)
        {
            LayoutUpdatedWeakEventManager.RemoveListener(source, this);
        }

        /// <summary>
        /// Starts listening to the parent's size changed events.
        /// </summary>
        /// <param name="source">The source.</param>
        private void StartListenToSizeChangedEvent(FrameworkElement source)
        {
            // The same remove-then-add rule applies here, which keeps exactly one SizeChanged
            // registration per panel.
            this.StopListenToSizeChangedEvent(source);
            SizeChangedWeakEventManager.AddListener(source, this);
        }

        /// <summary>
        /// Stops listening to the parent's size changed events.
        /// </summary>
        /// <param name="source">The source.</param>
        private void StopListenToSizeChangedEvent(FrameworkElement source)
        {
            SizeChangedWeakEventManager.RemoveListener(source, this);
        }
    }
}
