using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DalroVio.Extensions;
using DalroVio.Graphics.Windows.Extensions;

using DalroVio.Windows;

namespace DalroVio.Controls
{
    /// <summary>
    ///     Represents a virtualizing panel that arranges its items on a Canvas.
    /// </summary>
    public class VirtualizingCanvas : VirtualizingPanel, IScrollInfo
    {
        #region Nested Types

        /// <summary>
        ///     Represents an entry in the register.
        /// </summary>
        private class RegisterEntry
        {
            #region Properties

            /// <summary>
            ///     Gets or sets the location.
            /// </summary>
            /// <value>
            ///     The location.
            /// </value>
            public Point Location { get; set; }

            /// <summary>
            ///     Gets or sets the size.
            /// </summary>
            /// <value>
            ///     The size.
            /// </value>
            public Size Size { get; set; }

            /// <summary>
            ///     Gets or sets the item index.
            /// </summary>
            /// <value>
            ///     The item index.
            /// </value>
            public int ItemIndex { get; set; }
            #endregion

            #region Constructor

            /// <summary>
            ///     Initializes a new instance of the <see cref="RegisterEntry" /> class.
            /// </summary>
            /// <param name="size">The size.</param>
            /// <param name="location">The location.</param>
            public RegisterEntry(Size size, Point location)
            {
                // ItemIndex is -1 until a register rebuild assigns the item's position.
                Size = size;
                Location = location;
                ItemIndex = -1;
            }
            #endregion
        }

        /// <summary>
        ///     Represents an entry in the re-virtualized entry list.
        /// </summary>
        private class ReVirtualizeEntry
        {
            #region Properties

            /// <summary>
            ///     Gets the item index.
            /// </summary>
            /// <value>
            ///     The item index.
            /// </value>
            public int ItemIndex { get; private set; }

            /// <summary>
            ///     Gets the child index.
            /// </summary>
            /// <value>
            ///     The child index.
            /// </value>
            public int ChildIndex { get; private set; }
            #endregion

            #region Constructor

            /// <summary>
            ///     Initializes a new instance of the <see cref="ReVirtualizeEntry" /> class.
            /// </summary>
            /// <param name="itemIndex">Index of the item.</param>
            /// <param name="childIndex">Index of the child.</param>
            public ReVirtualizeEntry(int itemIndex, int childIndex)
            {
                ItemIndex = itemIndex;
                ChildIndex = childIndex;
            }
            #endregion
        }
        #endregion

        #region Static Fields

        /// <summary>
        ///     Handles changes to the IgnoreReVirtualize property.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="e">
        ///     The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.
        /// </param>
        private static void OnIgnoreReVirtualizeChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        ///     Called when [starting size provider changed].
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="e">
        ///     The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.
        /// </param>
        private static void OnStartingSizeProviderChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        ///     Called when [starting location provider changed].
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="e">
        ///     The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.
        /// </param>
        private static void OnStartingLocationProviderChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        ///     Called when [position changed].
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void OnPositionChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            if (source is UIElement element)
            {
                // Determine whether the containing VirtualizingPanel is a VirtualizingCanvas
                // and begin the IsVirtualizing check.
                if (VisualTreeHelper.FindParent<VirtualizingCanvas>(element) is VirtualizingCanvas virtualizingCanvas)
                {
                    if (virtualizingCanvas.IsVirtualizing())
                    {
                        var children = virtualizingCanvas.InternalChildren;
                        // The register is keyed by data item, so the container is mapped back to
                        // its item first; a container whose item is not registered makes this
                        // lookup throw.
                        var registerEntry = virtualizingCanvas.m_Register[
                            ((ItemContainerGenerator)virtualizingCanvas.ItemContainerGenerator).ItemFromContainer(element)];

                        var newValue = (double)e.NewValue;

                        // Only the changed axis is written; Location is a struct, so a new Point
                        // replaces the stored one.
                        if (e.Property == LeftProperty)
                        {
                            if (registerEntry.Location.X != newValue)
                            {
                                registerEntry.Location = new Point(newValue, registerEntry.Location.Y);
                            }
                        }
                        else if (e.Property == TopProperty)
                        {
                            if (registerEntry.Location.Y != newValue)
                            {
                                registerEntry.Location = new Point(registerEntry.Location.X, newValue);
                            }
                        }

                        // Both the register and spatial index are rebuilt on the next measure so
                        // the item can enter or leave the view.
                        virtualizingCanvas.InvalidateBounds();
                        virtualizingCanvas.InvalidateSpatialIndex();
                    }
                    else
                    {
                        // A non-virtualizing panel keeps no register, so a new measure recomputes
                        // bounds from the children.
                        virtualizingCanvas.InvalidateMeasure();
                    }
                }
            }
        }

        /// <summary>
        ///     Validates the <see cref="LeftProperty" /> and <see cref="TopProperty" /> attached properties.
        /// </summary>
        /// <param name="obj">The object to validate.</param>
        /// <returns>true if obj is a number; otherwise, false.</returns>
        private static bool ValidatePositionProperty(object obj)
        {
            var value = (double)obj;

            // NaN and infinity are refused because they would break the bounds union and the
            // spatial index.
            return !double.IsNaN(value) && !double.IsInfinity(value);
        }

        /// <summary>
        ///     Sets the value of the <see cref="LeftProperty" /> attached property to a specified element.
        /// </summary>
        /// <param name="element">
        ///     The element on which to set the value.
        /// </param>
        /// <param name="length">The value to set.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="element" /> is <c>null</c>.
        /// </exception>
        public static void SetLeft(UIElement element, double length)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            element.SetValue(LeftProperty, length);
        }

        /// <summary>
        ///     Sets the value of the <see cref="TopProperty" /> attached property to a specified element.
        /// </summary>
        /// <param name="element">The element from which to read the property value.</param>
        /// <param name="length">The value to set.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="element" /> is <c>null</c>.
        /// </exception>
        public static void SetTop(UIElement element, double length)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            element.SetValue(TopProperty, length);
        }

        /// <summary>
        ///     Sets the value of the <see cref="IgnoreReVirtualizeProperty" /> attached property to a specified element.
        /// </summary>
        /// <param name="element">
        ///     The element on which to set the value.
        /// </param>
        /// <param name="value">The value to set.</param>
        public static void SetIgnoreReVirtualize(UIElement element, bool value)
        {
            element.SetValue(IgnoreReVirtualizeProperty, value);
        }

        /// <summary>
        ///     Sets the value of the <see cref="IsVirtualizingProperty" /> attached property to a specified element.
        /// </summary>
        /// <param name="element">
        ///     The element on which to set the value.
        /// </param>
        /// <param name="value">The value to set.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="element" /> is <c>null</c>.
        /// </exception>
        public static void SetIsVirtualizing(UIElement element, bool value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            element.SetValue(IsVirtualizingProperty, value);
        }

        /// <summary>
        ///     Gets the <see cref="LeftProperty" /> attached property from a specified element.
        /// </summary>
        /// <param name="element">
        ///     The element from which to read the attached property value.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="element" /> is <c>null</c>.
        /// </exception>
        /// <returns>The value of the attached property.</returns>
        [AttachedPropertyBrowsableForChildren,
        AttachedPropertyBrowsableForType(typeof(UIElement))]
        public static double GetLeft(UIElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            return (double)element.GetValue(LeftProperty);
        }

        /// <summary>
        ///     Gets the <see cref="TopProperty" /> attached property from a specified element.
        /// </summary>
        /// <param name="element">
        ///     The element from which to read the property value.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="element" /> is <c>null</c>.
        /// </exception>
        /// <returns>The value of the attached property.</returns>
        [AttachedPropertyBrowsableForChildren,
        AttachedPropertyBrowsableForType(typeof(UIElement))]
        public static double GetTop(UIElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            return (double)element.GetValue(TopProperty);
        }

        /// <summary>
        ///     Gets the <see cref="IgnoreReVirtualizeProperty" /> attached property from a specified element.
        /// </summary>
        /// <param name="element">
        ///     The element from which to read the property value.
        /// </param>
        /// <returns>The value of the attached property.</returns>
        [AttachedPropertyBrowsableForChildren,
        AttachedPropertyBrowsableForType(typeof(UIElement))]
        public static bool GetIgnoreReVirtualize(UIElement element)
        {
            return (bool)element.GetValue(IgnoreReVirtualizeProperty);
        }

        /// <summary>
        ///     Gets the <see cref="IsVirtualizingProperty" /> attached property from a specified element.
        /// </summary>
        /// <param name="element">
        ///     The element from which to read the property value.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="element" /> is <c>null</c>.
        /// </exception>
        /// <returns>The value of the attached property.</returns>
        [AttachedPropertyBrowsableForChildren,
        AttachedPropertyBrowsableForType(typeof(UIElement))]
        public static bool GetIsVirtualizing(UIElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            return (bool)element.GetValue(IsVirtualizingProperty);
        }
        #endregion

        #region Static util functions

        /// <summary>
        ///     Coerces the offset.
        /// </summary>
        /// <param name="offset">The offset.</param>
        /// <param name="extent">The extent.</param>
        /// <param name="viewport">The viewport.</param>
        /// <returns></returns>
        private static double CoerceOffset(double offset, double extent, double viewport)
        {
            // NaN would pass through Clamp, so it is rejected here.
            if (double.IsNaN(offset))
            { throw new ArgumentOutOfRangeException(nameof(offset)); }

            // The offset is first clamped to the extent and then pulled back so the viewport stays
            // inside it; for example, extent 500, viewport 200 and offset 450 give 300.
            offset = offset.Clamp(0, extent);

            // When the viewport covers the whole extent no scrolling is possible, so the offset is
            // 0.
            if (viewport >= extent)
            {
                offset = 0;
            }
            else if (offset + viewport > extent)
            {
                offset = extent - viewport;
            }

            return offset;
        }

        #endregion

        #region Fields

        private QuadTree<int> m_SpatialIndex;
        private readonly Dictionary<object, RegisterEntry> m_Register;
        private Rect m_Bounds;
        private List<int> m_RealizedIndices;
        private ScrollViewer m_Owner;
        private bool m_IsSpatialIndexInvalid;
        private bool m_IsRegisterInvalid;
        private Size m_Viewport;
        private Vector m_Offset;
        private bool m_CanHorizontallyScroll;
        private bool m_CanVerticallyScroll;
        private List<object> m_LastItemsState;

        private static readonly Size m_InfiniteSize = new Size(double.PositiveInfinity, double.PositiveInfinity);
        #endregion

        #region Attached Properties
        /// <summary>
        ///     Specifies the value of the "VirtualizingCanvas.Left" attached
        ///     property. This field is read-only.
        /// </summary>
        public static readonly DependencyProperty LeftProperty =
            DependencyProperty.RegisterAttached("Left",
                typeof(double),
                typeof(VirtualizingCanvas),
                new FrameworkPropertyMetadata(0.0,
                    FrameworkPropertyMetadataOptions.AffectsMeasure,
                    OnPositionChanged),
                ValidatePositionProperty);

        /// <summary>
        ///     Specifies the value of the "VirtualizingCanvas.Top" attached
        ///     property. This field is read-only.
        /// </summary>
        public static readonly DependencyProperty TopProperty =
            DependencyProperty.RegisterAttached("Top",
                typeof(double),
                typeof(VirtualizingCanvas),
                new FrameworkPropertyMetadata(0.0,
                    FrameworkPropertyMetadataOptions.AffectsMeasure,
                    OnPositionChanged),
                ValidatePositionProperty);

        /// <summary>
        /// Gets/sets whether a panel will be virtualized.
        /// </summary>
        public static readonly DependencyProperty IsVirtualizingProperty =
            DependencyProperty.RegisterAttached("IsVirtualizing",
                typeof(bool),
                typeof(VirtualizingCanvas),
                new FrameworkPropertyMetadata(true));
        #endregion

        #region Dependency Properties
        /// <summary>
        /// Gets/sets the size provider used to compute an object's starting size by default.
        /// </summary>
        public ISizeProvider StartingSizeProvider
        {
            get => (ISizeProvider)GetValue(StartingSizeProviderProperty);
            set => SetValue(StartingSizeProviderProperty, value);
        }

        /// <summary>
        /// The <see cref="DependencyProperty"/> for <see cref="StartingSizeProvider"/>.
        /// </summary>
        public static readonly DependencyProperty StartingSizeProviderProperty =
            DependencyProperty.Register("StartingSizeProvider",
                typeof(ISizeProvider),
                typeof(VirtualizingCanvas),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsMeasure,
                    OnStartingSizeProviderChanged));

        /// <summary>
        /// Gets/sets the location provider used to compute an object's starting location by default.
        /// </summary>
        public ILocationProvider StartingLocationProvider
        {
            get => (ILocationProvider)GetValue(StartingLocationProviderProperty);
            set => SetValue(StartingLocationProviderProperty, value);
        }

        /// <summary>
        /// The <see cref="DependencyProperty"/> for <see cref="StartingLocationProvider"/>.
        /// </summary>
        public static readonly DependencyProperty StartingLocationProviderProperty =
            DependencyProperty.Register("StartingLocationProvider",
                typeof(ILocationProvider),
                typeof(VirtualizingCanvas),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsMeasure,
                    OnStartingLocationProviderChanged));

        /// <summary>
        /// Gets/sets whether or not a <see cref="UIElement"/> should re-virtualized when it is out of view.
        /// </summary>
        public static readonly DependencyProperty IgnoreReVirtualizeProperty =
            DependencyProperty.RegisterAttached("IgnoreReVirtualize",
                typeof(bool),
                typeof(VirtualizingCanvas),
                new FrameworkPropertyMetadata(false,
                    FrameworkPropertyMetadataOptions.AffectsMeasure,
                    OnIgnoreReVirtualizeChanged));
        #endregion

        #region IScrollInfo Implementation

        /// <summary>
        ///     A public <see cref="ScrollViewer" /> property, which a VirtualizingCanvas
        ///     may work with. It is never set by ScrollViewer, but ScrollViewer will check
        ///     for whether a child implements IScrollInfo, and if so, IScrollInfo.ScrollOwner
        ///     will be set to the containing ScrollViewer.
        /// </summary>
        public ScrollViewer ScrollOwner
        {
            get => m_Owner;
            set => m_Owner = value;
        }

        /// <summary>
        ///     Gets the height of the extent.
        /// </summary>
        /// <value>
        ///     The height of the extent.
        /// </value>
        public double ExtentHeight => m_Bounds.GetExtent().Height;

        /// <summary>
        ///     Gets the width of the extent.
        /// </summary>
        /// <value>
        ///     The width of the extent.
        /// </value>
        public double ExtentWidth => m_Bounds.GetExtent().Width;

        /// <summary>
        ///     Gets the horizontal offset.
        /// </summary>
        /// <value>
        ///     The horizontal offset.
        /// </value>
        public double HorizontalOffset => m_Offset.X;

        /// <summary>
        ///     Gets the vertical offset.
        /// </summary>
        /// <value>
        ///     The vertical offset.
        /// </value>
        public double VerticalOffset => m_Offset.Y;

        /// <summary>
        ///     Gets the height of the viewport.
        /// </summary>
        /// <value>
        ///     The height of the viewport.
        /// </value>
        public double ViewportHeight => m_Viewport.Height;

        /// <summary>
        ///     Gets the width of the viewport.
        /// </summary>
        /// <value>
        ///     The width of the viewport.
        /// </value>
        public double ViewportWidth => m_Viewport.Width;

        /// <summary>
        ///     Gets or sets a value indicating whether this instance can horizontally scroll.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance can horizontally scroll; otherwise, <c>false</c>.
        /// </value>
        [DefaultValue(false)]
        public bool CanHorizontallyScroll
        {
            get => m_CanHorizontallyScroll;
            set
            {
                if (m_CanHorizontallyScroll != value)
                {
                    m_CanHorizontallyScroll = value;
                    InvalidateMeasure();
                }
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance can vertically scroll.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance can vertically scroll; otherwise, <c>false</c>.
        /// </value>
        [DefaultValue(false)]
        public bool CanVerticallyScroll
        {
            get => m_CanVerticallyScroll;
            set
            {
                if (m_CanVerticallyScroll != value)
                {
                    m_CanVerticallyScroll = value;
                    InvalidateMeasure();
                }
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        ///     Initializes a new instance of the <see cref="VirtualizingCanvas" /> class.
        /// </summary>
        public VirtualizingCanvas()
        {
            m_IsSpatialIndexInvalid = true;
            m_IsRegisterInvalid = true;
            m_Register = new Dictionary<object, RegisterEntry>();
            m_SpatialIndex = new QuadTree<int>();
            m_RealizedIndices = new List<int>();
            m_LastItemsState = new List<object>();
        }
        #endregion

        #region VirtualizingPanel override/implementation

        /// <summary>
        ///     Gets a value that indicates whether the layout system should automatically expand a VirtualizingCanvas
        ///     instance to fit the bounds of owned UIElement child elements.
        /// </summary>
        /// <returns>true if the panel should measure and arrange its children to fit its bounds; otherwise, false.</returns>
        protected override bool HasLogicalOrientation => false;
        #endregion

        #region IScrollInfo implementation

        /// <summary>
        ///     Scrolls down within content by one logical unit.
        /// </summary>
        public void LineDown()
        {
            // Line and wheel steps move 10 units; page steps move half the viewport.
            SetVerticalOffset(m_Offset.Y + 10);
        }

        /// <summary>
        ///     Scrolls left within content by one logical unit.
        /// </summary>
        public void LineLeft()
        {
            SetHorizontalOffset(m_Offset.X - 10);
        }

        /// <summary>
        ///     Scrolls right within content by one logical unit.
        /// </summary>
        public void LineRight()
        {
            SetHorizontalOffset(m_Offset.X + 10);
        }

        /// <summary>
        ///     Scrolls up within content by one logical unit.
        /// </summary>
        public void LineUp()
        {
            SetVerticalOffset(m_Offset.Y - 10);
        }

        /// <summary>
        ///     When implemented in a derived class, forces content to scroll until the coordinate space of a Visual
        ///     object is visible.
        /// </summary>
        /// <param name="visual">A Visual that becomes visible.</param>
        /// <param name="rectangle">A bounding rectangle that identifies the coordinate space to make visible.</param>
        /// <returns>
        ///     A <see cref="T:System.Windows.Rect" /> that is visible.
        /// </returns>
        public Rect MakeVisible(System.Windows.Media.Visual visual, Rect rectangle)
        {
            return rectangle;
        }

        /// <summary>
        ///     Scrolls down within content after a user clicks the wheel button on a mouse.
        /// </summary>
        public void MouseWheelDown()
        {
            SetVerticalOffset(m_Offset.Y + 10);
        }

        /// <summary>
        ///     Scrolls left within content after a user clicks the wheel button on a mouse.
        /// </summary>
        public void MouseWheelLeft()
        {
            SetHorizontalOffset(m_Offset.X - 10);
        }

        /// <summary>
        ///     Scrolls right within content after a user clicks the wheel button on a mouse.
        /// </summary>
        public void MouseWheelRight()
        {
            SetHorizontalOffset(m_Offset.X + 10);
        }

        /// <summary>
        ///     Scrolls up within content after a user clicks the wheel button on a mouse.
        /// </summary>
        public void MouseWheelUp()
        {
            SetVerticalOffset(m_Offset.Y - 10);
        }

        /// <summary>
        ///     Scrolls down within content by one page.
        /// </summary>
        public void PageDown()
        {
            SetVerticalOffset(m_Offset.Y + (m_Viewport.Height / 2));
        }

        /// <summary>
        ///     Scrolls left within content by one page.
        /// </summary>
        public void PageLeft()
        {
            SetHorizontalOffset(m_Offset.X - (m_Viewport.Width / 2));
        }

        /// <summary>
        ///     Scrolls right within content by one page.
        /// </summary>
        public void PageRight()
        {
            SetHorizontalOffset(m_Offset.X + (m_Viewport.Width / 2));
        }

        /// <summary>
        ///     Scrolls up within content by one page.
        /// </summary>
        public void PageUp()
        {
            SetVerticalOffset(m_Offset.Y - (m_Viewport.Height / 2));
        }

        /// <summary>
        ///     Sets the amount of horizontal offset.
        /// </summary>
        /// <param name="offset">The degree to which content is horizontally offset from its viewable area boundary.</param>
        public void SetHorizontalOffset(double offset)
        {
            // Offset is coerced against the current bounds, so a value set before the first
            // measure is coerced against stale bounds.
            m_Offset.X = CoerceOffset(offset, m_Bounds.GetExtent().Width, m_Viewport.Width);
            InvalidateScrollInfo();
            // A new measure is needed because the set of items in view depends on the offset.
            InvalidateMeasure();
        }

        /// <summary>
        ///     Sets the amount of vertical offset.
        /// </summary>
        /// <param name="offset">The degree to which content is vertically offset from its viewable area boundary.</param>
        /// <exception cref="System.ArgumentException">offset</exception>
        public void SetVerticalOffset(double offset)
        {
            m_Offset.Y = CoerceOffset(offset, m_Bounds.GetExtent().Height, m_Viewport.Height);
            InvalidateScrollInfo();
            InvalidateMeasure();
        }
        #endregion

        #region Item container recycling

        /// <summary>
        ///     Raises the <see cref="M:System.Windows.Controls.ItemContainerGenerator.ItemsChanged" /> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">
        ///     The <see cref="ItemsChangedEventArgs" /> instance containing the event data.
        /// </param>
        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
            if (IsVirtualizing())
            {
                var children = InternalChildren;

                switch (args.Action)
                {
                    case NotifyCollectionChangedAction.Move:
                        OnItemsMoved(args);
                        break;

                    case NotifyCollectionChangedAction.Replace:
                        OnItemsReplaced(args);
                        break;

                    case NotifyCollectionChangedAction.Remove:
                        OnItemsRemoved(args);
                        break;

                    case NotifyCollectionChangedAction.Reset:
                        // Reset drops every container and child, so the realized list must be
                        // emptied with them to stay parallel.
                        ItemContainerGenerator.RemoveAll();
                        RemoveInternalChildRange(0, InternalChildren.Count);
                        m_RealizedIndices.Clear();
                        var currentItems = new HashSet<object>(ItemsControl.GetItemsOwner(this).Items.Cast<object>());
                        foreach (var staleItem in m_Register.Keys.Where(k => !currentItems.Contains(k)).ToList())
                        {
                            m_Register.Remove(staleItem);
                        }
                        break;
                }

                // Every collection change marks the register as stale; the next measure rebuilds
                // the item order snapshot.
                InvalidateBounds();
                InvalidateSpatialIndex();
            }
        }

        /// <summary>
        ///     Called when [items removed].
        /// </summary>
        /// <param name="args">
        ///     The <see cref="System.Windows.Controls.Primitives.ItemsChangedEventArgs" /> instance containing the event data.
        /// </param>
        private void OnItemsRemoved(ItemsChangedEventArgs args)
        {
            // cleanRegister is true for removal and replacement; a move keeps the register entry
            // because the item object stays in the collection.
            RemoveInternalChildRange(args.Position, args.ItemCount, args.ItemUICount, true);
        }

        /// <summary>
        ///     Called when [items moved].
        /// </summary>
        /// <param name="args">
        ///     The <see cref="System.Windows.Controls.Primitives.ItemsChangedEventArgs" /> instance containing the event data.
        /// </param>
        private void OnItemsMoved(ItemsChangedEventArgs args)
        {
            // Remove the internal children, but do not clean the register because
            // the move will actually invoke Add AND Remove.
            RemoveInternalChildRange(args.OldPosition, args.ItemCount, args.ItemUICount, false);
        }

        /// <summary>
        ///     Called when [items replaced].
        /// </summary>
        /// <param name="args">
        ///     The <see cref="System.Windows.Controls.Primitives.ItemsChangedEventArgs" /> instance containing the event data.
        /// </param>
        private void OnItemsReplaced(ItemsChangedEventArgs args)
        {
            RemoveInternalChildRange(args.Position, args.ItemCount, args.ItemUICount, true);
        }

        /// <summary>
        ///     Removes the internal children from the children collection.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="itemCount">The item count.</param>
        /// <param name="itemUICount">The item UI count.</param>
        /// <param name="cleanRegister">
        ///     if set to <c>true</c> the respective item register entries will be removed.
        /// </param>
        private void RemoveInternalChildRange(GeneratorPosition position, int itemCount, int itemUICount, bool cleanRegister)
        {
            int blockBeginIndex, blockEndIndex;

            if (position.Offset == 0)
            {
                // With a zero offset the position points at a realized container, so its child
                // slot is position.Index and m_RealizedIndices at that slot gives the item index
                // being removed.
                blockBeginIndex = m_RealizedIndices[position.Index];
                blockEndIndex = position.Index;

                m_RealizedIndices.RemoveRange(position.Index, itemUICount);
            }
            else
            {
                // A non-zero offset means the removed item had no container; its item index is the
                // nearest realized item's index plus the offset, or counted from the start when
                // position.Index is negative.
                blockBeginIndex = position.Index >= 0
                    ? m_RealizedIndices[position.Index] + position.Offset
                    : position.Index + position.Offset;

                // The removed item is not in the sorted realized list, so BinarySearch returns the
                // complement of its insertion point; that point is the first child slot after it.
                blockEndIndex = m_RealizedIndices.BinarySearch(blockBeginIndex);
                blockEndIndex = ~blockEndIndex;
            }

            // Child slots and m_RealizedIndices stay parallel: slot n of InternalChildren holds
            // the container of item m_RealizedIndices[n].
            RemoveInternalChildRange(blockEndIndex, itemUICount);
            // Every realized item after the removed block moves down by itemCount; for example,
            // removing 2 items turns realized indices [3, 8, 9] with a block starting at slot 1
            // into [3, 6, 7].
            UpdateRealizedIndices(blockEndIndex, itemCount);

            // m_LastItemsState is the item order seen at the last register rebuild, so it still
            // holds the removed object even after the live collection has dropped it.
            if (cleanRegister && blockBeginIndex < m_LastItemsState.Count)
            {
                // Only the first removed item is taken out of the register and the snapshot, even
                // when itemCount is greater than 1.
                m_Register.Remove(m_LastItemsState[blockBeginIndex]);
                m_LastItemsState.RemoveAt(blockBeginIndex);
            }
        }

        /// <summary>
        ///     Updates the realized indices.
        /// </summary>
        /// <param name="start">The start.</param>
        /// <param name="offset">The offset.</param>
        private void UpdateRealizedIndices(int start, int offset)
        {
            for (var i = start; i < m_RealizedIndices.Count; i++)
            {
                m_RealizedIndices[i] -= offset;
            }
        }
        #endregion

        #region Measuring/Arranging

        /// <summary>
        ///     When overridden in a derived class, positions child elements and determines a size for a
        ///     <see cref="T:System.Windows.FrameworkElement" /> derived class.
        /// </summary>
        /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its child objects.</param>
        /// <returns>The actual size that is used after the element is arranged in layout.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            InvalidateScrollInfo();

            foreach (UIElement element in InternalChildren)
            {
                // Children are placed at their canvas position minus the scroll offset, at their
                // desired size.
                element.Arrange(new Rect(new Point(GetLeft(element) - m_Offset.X, GetTop(element) - m_Offset.Y), element.DesiredSize));
            }

            return finalSize;
        }

        /// <summary>
        ///     When overridden in a derived class, measures the size in layout required for child elements and
        ///     determines a size for the <see cref="T:System.Windows.FrameworkElement" />-derived class.
        /// </summary>
        /// <param name="availableSize">
        ///     The available size that this element can give to child elements. Indicates an upper limit  that
        ///     child elements should not exceed.
        /// </param>
        /// <returns>
        ///     The size that this element determines it needs during layout, based on its calculations of child
        ///     element sizes.
        /// </returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            UpdateViewportAndBounds(availableSize);
            // The panel claims the whole available size; an infinite dimension falls back to the
            // extent.
            return new Size(double.IsInfinity(availableSize.Width) ? ExtentWidth : availableSize.Width,
                double.IsInfinity(availableSize.Height) ? ExtentHeight : availableSize.Height);
        }
        #endregion

        #region Notification Events

        /// <summary>
        ///     Handles the SizeChanged event of the containerElement control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.SizeChangedEventArgs" /> instance containing the event data.</param>
        private void OnContainerSizeChanged(object sender, SizeChangedEventArgs e)
        {
            OnContainerSizeChanged((UIElement)sender);
        }

        /// <summary>
        ///     Invalidates the measure of a child element.
        /// </summary>
        /// <param name="child">The child element to invalidate the measure of.</param>
        protected override void OnChildDesiredSizeChanged(UIElement child)
        {
            var children = InternalChildren;
            var item = ((ItemContainerGenerator)ItemContainerGenerator).ItemFromContainer(child);

            if (m_Register.TryGetValue(item, out RegisterEntry registerEntry))
            {
                // The size is coerced so a collapsed child still keeps a 1 by 1 entry in the
                // spatial index.
                registerEntry.Size = CoerceSize(child.DesiredSize);
            }

            InvalidateSpatialIndex();

            base.OnChildDesiredSizeChanged(child);
        }

        /// <summary>
        ///     Called when [container size changed].
        /// </summary>
        /// <param name="child">The child.</param>
        private void OnContainerSizeChanged(UIElement child)
        {
            var children = InternalChildren;
            var item = ((ItemContainerGenerator)ItemContainerGenerator).ItemFromContainer(child);

            if (m_Register.TryGetValue(item, out RegisterEntry registerEntry))
            {
                registerEntry.Size = CoerceSize(child.DesiredSize);
            }

            InvalidateSpatialIndex();
        }
        #endregion

        #region Utility Methods

        /// <summary>
        ///     Determines whether the containing panel will be virtualized.
        /// </summary>
        /// <returns></returns>
        private bool IsVirtualizing()
        {
            // Virtualization needs an owning ItemsControl; a standalone panel never virtualizes.
            if (IsItemsHost)
            {
                var itemsControl = ItemsControl.GetItemsOwner(this);

                if (itemsControl != null)
                {
                    return GetIsVirtualizing(itemsControl);
                }
            }

            return false;
        }

        /// <summary>
        ///     Invalidates the scroll information.
        /// </summary>
        private void InvalidateScrollInfo()
        {
            m_Owner?.InvalidateScrollInfo();
        }

        /// <summary>
        ///     Gets the item indices in the viewable area using the spatial index.
        /// </summary>
        private IEnumerable<int> GetItemIndicesInView()
        {
            // The view rectangle is in canvas coordinates, the offset being its top left corner.
            return m_SpatialIndex.GetNodesInside(new Rect(m_Offset.X, m_Offset.Y, m_Viewport.Width,
                m_Viewport.Height));
        }
        #endregion

        #region Measuring

        /// <summary>
        ///     Updates the viewport and bounds.
        /// </summary>
        /// <param name="availableSize">Size of the available.</param>
        private void UpdateViewportAndBounds(Size availableSize)
        {
            // Keep track of the available size.
            m_Viewport = availableSize;

            // Update the bounds of the items in the containing panel.
            UpdateBounds();

            // Make sure we are empty white space when the viewport is larger
            // than the extent.
            EnsureViewport(m_Viewport);

            // There might be a better place to initiate this.
            InvalidateScrollInfo();
        }

        /// <summary>
        ///     Updates the bounds.
        /// </summary>
        private void UpdateBounds()
        {
            if (IsVirtualizing())
            {
                var children = InternalChildren;

                // Ensure that the register has been built and ensure that
                // the spatial index has been built based on the register.
                m_Bounds = EnsureRegister();

                // The quad tree is rebuilt whenever the bounds move or it was invalidated, because
                // it is created for fixed bounds.
                if (m_Bounds != m_SpatialIndex.Bounds || m_IsSpatialIndexInvalid)
                {
                    var items = ItemsControl.GetItemsOwner(this).Items;
                    m_SpatialIndex = new QuadTree<int>(m_Bounds);

                    for (var i = 0; i < items.Count; i++)
                    {
                        // Every item must already be in the register; an item whose register entry
                        // was skipped makes this lookup throw.
                        var registerEntry = m_Register[items[i]];
                        // The spatial index stores item indices, so it is rebuilt after any change
                        // that shifts indices.
                        m_SpatialIndex.Insert(i, new Rect(registerEntry.Location, registerEntry.Size));
                    }

                    m_IsSpatialIndexInvalid = false;
                }

                EnsureVisualsInView();
                return;
            }

            // If it is not virtualizing we need to update the bounds
            // with the current children.
            var bounds = Rect.Empty;
            // Without virtualization every child is measured with the viewport size and the extent
            // is the union of their rectangles.
            foreach (UIElement child in InternalChildren)
            {
                child.Measure(m_Viewport);
                bounds = Rect.Union(bounds,
                    new Rect(new Point(GetLeft(child), GetTop(child)), child.DesiredSize));
            }

            m_Bounds = CoerceBounds(bounds);
        }

        /// <summary>
        ///     Ensures the register.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "long")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Int")]
        public Rect EnsureRegister()
        {
            // If the register has been invalidated entirely it needs to be rebuilt.
            // This can happen because the containing panel has a different datacontext
            // or if we need to the remeasure.
            if (m_IsRegisterInvalid)
            {
                // The snapshot is rebuilt from scratch in current item order on every register
                // rebuild.
                m_LastItemsState = new List<object>();

                // Retrieve reference to the items control in question.
                var itemsControl = ItemsControl.GetItemsOwner(this);

                // Reset bounds.
                var bounds = Rect.Empty;

                // Loop through the items.
                for (var itemIndex = 0; itemIndex < itemsControl.Items.Count; itemIndex++)
                {
                    var item = itemsControl.Items[itemIndex];

                    // If we don't have a register entry yet for the object we need to create one.
                    if (!m_Register.TryGetValue(item, out RegisterEntry registerEntry))
                    {
                        // Item is registered only when it produces a non-empty rectangle; a null
                        // item gives a null entry with empty bounds and is not added.
                        registerEntry = CreateRegisterEntry(itemsControl.Items, itemIndex, out Rect individualBounds);

                        if (individualBounds != Rect.Empty)
                        {
                            bounds = Rect.Union(bounds, individualBounds);
                            m_Register.Add(item, registerEntry);
                        }

                        // We force a re-index of the realized indices if we inserted an unregistered item.
                        if (m_RealizedIndices.Count > 0)
                        {
                            // An item new to the register moves every realized index at or after
                            // it up by one; for example, inserting at 4 turns [2, 4, 7] into [2,
                            // 5, 8].
                            var insertAt = m_RealizedIndices.BinarySearch(itemIndex);

                            if (insertAt < 0)
                            {
                                insertAt = ~insertAt;
                            }

                            for (var j = insertAt; j < m_RealizedIndices.Count; j++)
                            {
                                m_RealizedIndices[j]++;
                            }
                        }
                    }
                    else
                    {
                        bounds = Rect.Union(bounds, new Rect(registerEntry.Location, registerEntry.Size));
                    }

                    // A null entry from CreateRegisterEntry makes this line throw.
                    registerEntry.ItemIndex = itemIndex;
                    // The snapshot records item order so later removals can find the removed
                    // object by its old index.
                    m_LastItemsState.Add(item);
                }

                m_IsRegisterInvalid = false;
                // Bounds are coerced so an empty collection still yields a 1 by 1 rectangle at the
                // origin.
                return CoerceBounds(bounds);
            }

            // When the register is valid, the last bounds are reused unchanged.
            return m_Bounds;
        }

        /// <summary>
        ///     Ensures the visuals in the viewable area are realized.
        /// </summary>
        private void EnsureVisualsInView()
        {
            var itemsInView = GetItemIndicesInView();
            var itemContainerGenerator = ItemContainerGenerator;
            var itemsControl = ItemsControl.GetItemsOwner(this);
            var realizedCount = 0;

            var refreshList = m_RealizedIndices;
            var newList = new List<int>(itemsInView);
            newList.Sort();

            var entriesToReVirtualize = new List<ReVirtualizeEntry>();

            var childIndex = 0;
            var indexInNew = 0;
            var indexInRefresh = 0;

            // This merges two sorted lists, the item indices now in view and those realized
            // before, and childIndex counts the child slots visited in order.
            while (indexInNew < newList.Count && indexInRefresh < refreshList.Count)
            {
                // Item is still in view and already has a container in this slot, so it is kept as
                // is.
                if (newList[indexInNew] == refreshList[indexInRefresh])
                {
                    ++childIndex;
                    ++indexInNew;
                    ++indexInRefresh;
                }
                else if (newList[indexInNew] < refreshList[indexInRefresh])
                {
                    // Item came into view; its container is inserted at childIndex, so later slots
                    // move up by one, which is why childIndex advances.
                    Realize(itemsControl, newList[indexInNew], childIndex, out bool isNew);

                    if (isNew)
                    {
                        ++realizedCount;
                    }

                    ++childIndex;
                    ++indexInNew;
                }
                else if (newList[indexInNew] > refreshList[indexInRefresh])
                {
                    // Item left the view; a container flagged IgnoreReVirtualize stays and is put
                    // back into newList, so the realized list still matches the children.
                    if (GetIgnoreReVirtualize(InternalChildren[childIndex]))
                    {
                        newList.Insert(indexInNew, refreshList[indexInRefresh]);
                        ++indexInNew;
                    }
                    else
                    {
                        // childIndex still advances because the child is only removed after the
                        // merge, in ReVirtualize.
                        entriesToReVirtualize.Add(new ReVirtualizeEntry(refreshList[indexInRefresh], childIndex));
                    }

                    ++childIndex;
                    ++indexInRefresh;
                }
            }

            // Whatever is left in newList is beyond the last old realized index and is appended in
            // order.
            for (var i = indexInNew; i < newList.Count; i++)
            {
                Realize(itemsControl, newList[i], childIndex, out bool isNew);

                if (isNew)
                {
                    ++realizedCount;
                }

                ++childIndex;
            }

            // Whatever is left in the old list is now out of view and is handled like the third
            // branch above.
            for (var i = indexInRefresh; i < refreshList.Count; i++)
            {
                if (GetIgnoreReVirtualize(InternalChildren[childIndex]))
                {
                    newList.Insert(indexInNew, refreshList[i]);
                    ++indexInNew;
                }
                else
                {
                    entriesToReVirtualize.Add(new ReVirtualizeEntry(refreshList[i], childIndex));
                }

                ++childIndex;
            }

            // newList must hold exactly the item indices whose containers remain after
            // ReVirtualize, in child order.
            m_RealizedIndices = newList;
            ReVirtualize(entriesToReVirtualize);
        }

        /// <summary>
        ///     Realizes an item at a specified index.
        /// </summary>
        /// <param name="itemsControl">The items control.</param>
        /// <param name="itemIndex">Index of the item.</param>
        /// <param name="childIndex">Index of the child.</param>
        /// <param name="isNew">if set to <c>true</c> a new child was created.</param>
        /// <returns></returns>
        private UIElement Realize(ItemsControl itemsControl, int itemIndex, int childIndex, out bool isNew)
        {
            // We'll need to re-measure if the size of the child does not match
            // what's in the register.
            var invalidateMeasure = false;
            UIElement child;

            // Retrieve the register entry for the item we want to realize
            var registerEntry = m_Register[itemsControl.Items[itemIndex]];

            // Retrieve the generator position we should start at
            var position = ItemContainerGenerator.GeneratorPositionFromIndex(itemIndex);

            // Start generating at the specified position
            using (ItemContainerGenerator.StartAt(position, GeneratorDirection.Forward))
            {
                // Retrieve the container and note whether it was new
                child = ItemContainerGenerator.GenerateNext(out isNew) as UIElement;

                // A new container has to be inserted at childIndex before PrepareItemContainer, so
                // the child slots keep matching the sorted realized indices.
                if (isNew)
                {
                    // Insert the new child at the index.
                    InsertInternalChild(childIndex, child);

                    // Prepare the new container (always have to do that)
                    ItemContainerGenerator.PrepareItemContainer(child);

                    // Set the default location values. The register build does not
                    // take the attached values into account for extra performance.
                    SetLeft(child, registerEntry.Location.X);
                    // SetLeft and SetTop raise OnPositionChanged, which writes the same values
                    // back into the register and marks the register and spatial index invalid.
                    SetTop(child, registerEntry.Location.Y);
                }
                else
                {
                    // Grab the child from the children collection
                    child = InternalChildren[childIndex];
                }

                // Measure the child to check wether the register size is accurate
                child.Measure(m_InfiniteSize);

                // The register entry size differs from the arrived non-empty
                // DesiredSize. We need to re-measure the containing panel.
                if ((registerEntry.Size != child.DesiredSize)
                    && child.DesiredSize.Width > 0 && child.DesiredSize.Height > 0)
                {
                    registerEntry.Size = child.DesiredSize;
                    // The bounds need an update.

                    invalidateMeasure = true;
                }
            }

            if (child is FrameworkElement frameworkElement)
            { frameworkElement.SizeChanged += OnContainerSizeChanged; }

            // Invalidate the spatial index if the entry size has changed.
            if (invalidateMeasure)
            {
                // This already calls InvalidateMeasure; the next call is a repeat.
                InvalidateSpatialIndex(true);
                InvalidateMeasure();
            }

            return child;
        }

        private int ReVirtualize(List<ReVirtualizeEntry> entriesToReVirtualize)
        {
            // Entries are removed from the highest child slot down, so the slots of the entries
            // still waiting keep their recorded childIndex.
            for (var i = entriesToReVirtualize.Count - 1; i >= 0; i--)
            {
                ReVirtualize(entriesToReVirtualize[i]);
            }

            return entriesToReVirtualize.Count;
        }

        private bool ReVirtualize(ReVirtualizeEntry entry)
        {
            // Retrieve the generator position we should start at.
            var position =
                ItemContainerGenerator.GeneratorPositionFromIndex(entry.ItemIndex);

            // A non-zero offset means the generator has no container for this item, so neither the
            // child nor the generator is changed.
            if (position.Offset == 0)
            {
                if (InternalChildren[entry.ChildIndex] is FrameworkElement frameworkElement)
                {
                    frameworkElement.SizeChanged -= OnContainerSizeChanged;
                }

                // The generator entry is removed before the child slot, and the SizeChanged
                // handler is unhooked first so a recycled container no longer reports into this
                // panel.
                ItemContainerGenerator.Remove(position, 1);
                RemoveInternalChildRange(entry.ChildIndex, 1);

                return true;
            }

            return false;
        }

        /// <summary>
        ///     Ensures blanks in the Viewport.
        /// </summary>
        /// <param name="viewport">The viewport.</param>
        private void EnsureViewport(Size viewport)
        {
            // Check to see if we are at the outer bounds or if the offset is too large.
            if (m_Offset.X > m_Bounds.Right - viewport.Width)
            {
                // Same rule as CoerceOffset, but against the far edge of the bounds, which may not
                // start at 0; it is re-run each measure because bounds can shrink after items move
                // or are removed.
                m_Offset.X = Math.Max(m_Bounds.Right - viewport.Width, 0);
            }

            if (m_Offset.Y > m_Bounds.Bottom - viewport.Height)
            {
                m_Offset.Y = Math.Max(m_Bounds.Bottom - viewport.Height, 0);
            }
        }

        /// <summary>
        ///     Creates a register entry.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="index">The index.</param>
        /// <param name="bounds">
        ///     The bounds. The bounds are sent back through ref so we can avoid the Rect being boxed by Union return.
        /// </param>
        /// <returns>The register entry created.</returns>
        private RegisterEntry CreateRegisterEntry(ItemCollection items, int index, out Rect bounds)
        {
            RegisterEntry registerEntry;

            var item = items[index];

            if (item != null)
            {
                ComputeSpatialData(item, index, out Size size, out Point location);

                registerEntry = new RegisterEntry(size, location);
                bounds = new Rect(registerEntry.Location, registerEntry.Size);

                return registerEntry;
            }

            bounds = Rect.Empty;
            return null;
        }

        /// <summary>
        ///     Computes the size of an object from its <see cref="ISizeProvider" /> and its
        ///     location from its <see cref="ILocationProvider" />.
        /// </summary>
        /// <param name="item">The item to compute the size and location of.</param>
        /// <param name="index">The index.</param>
        /// <param name="size">The size of the item.</param>
        /// <param name="location">The location of the item.</param>
        private void ComputeSpatialData(object item, int index, out Size size, out Point location)
        {
            var sp = StartingSizeProvider;
            var lp = StartingLocationProvider;

            // With both providers set, no container is generated, which is the cheap path for
            // large item counts.
            if (sp != null && lp != null)
            {
                size = sp.ComputeSize(item);
                location = lp.ComputeLocation(item);
            }
            else
            {
                var itemContainerGenerator = ItemContainerGenerator;

                var position = itemContainerGenerator.GeneratorPositionFromIndex(index);

                using (itemContainerGenerator.StartAt(position, GeneratorDirection.Forward))
                {
                    // Without both providers, a container is generated just to read its size or
                    // its attached Left and Top.
                    var element = (UIElement)itemContainerGenerator.GenerateNext(out bool isNew);
                    itemContainerGenerator.PrepareItemContainer(element);

                    if (sp != null)
                    {
                        size = sp.ComputeSize(item);
                    }
                    else
                    {
                        element.Measure(m_InfiniteSize);
                        size = element.DesiredSize;
                    }

                    if (lp != null)
                    {
                        location = lp.ComputeLocation(item);
                    }
                    else
                    {
                        var left = GetLeft(element);
                        // NaN is mapped to 0; ValidatePositionProperty never lets NaN be stored,
                        // so this only covers values read before validation.
                        if (double.IsNaN(left))
                        { left = 0; }

                        var top = GetTop(element);
                        if (double.IsNaN(top))
                        { top = 0; }

                        location = new Point(left, top);
                    }

                    // A container made only for this measurement is removed again, so the
                    // generator does not keep a container that has no child slot.
                    if (isNew)
                    {
                        position = itemContainerGenerator.GeneratorPositionFromIndex(index);
                        itemContainerGenerator.Remove(position, 1);
                    }
                }
            }

            // Sizes are always coerced so every register rectangle has at least 1 in each
            // dimension.
            size = CoerceSize(size);
        }

        /// <summary>
        ///     Coerces the bounds to a valid rectangle.
        /// </summary>
        /// <param name="bounds">The bounds.</param>
        /// <returns>New rect with coerced values.</returns>
        private Rect CoerceBounds(Rect bounds)
        {
            // A zero or NaN dimension becomes 1; for example, items at one point give a 1 by 1
            // rectangle, so scroll extents never reach zero.
            if (bounds.Width == 0 || double.IsNaN(bounds.Width))
            { bounds.Width = 1; }

            if (bounds.Height == 0 || double.IsNaN(bounds.Height))
            { bounds.Height = 1; }

            // Rect.Empty has negative infinite size, so it passes the checks above and is replaced
            // here by a 1 by 1 rectangle at the origin.
            if (!bounds.IsEmpty)
            { return bounds; }

            return new Rect(0, 0, 1, 1);
        }

        /// <summary>
        ///     Coerces the size to a valid size.
        /// </summary>
        /// <param name="size">The size.</param>
        /// <returns>New Size with coerced values.</returns>
        private Size CoerceSize(Size size)
        {
            if (size.Width == 0 || double.IsNaN(size.Width))
            { size.Width = 1; }

            if (size.Height == 0 || double.IsNaN(size.Height))
            { size.Height = 1; }

            // Size.Empty is replaced by 1 by 1 for the same reason.
            if (!size.IsEmpty)
            { return size; }

            return new Size(1, 1);
        }
        #endregion

        #region Invalidation, change handling.

        /// <summary>
        ///     Invalidates the bounds of the containing <see cref="ItemsControl" />.
        /// </summary>
        private void InvalidateBounds()
        {
            m_IsRegisterInvalid = true;
        }

        /// <summary>
        ///     Invalidates the spatial index.
        /// </summary>
        /// <param name="invalidateMeasure">if set to <c>true</c> it will trigger a remeasure of the panel.</param>
        public void InvalidateSpatialIndex(bool invalidateMeasure)
        {
            m_IsSpatialIndexInvalid = true;
            OnSpatialIndexInvalidated();

            if (invalidateMeasure)
            {
                InvalidateMeasure();
            }
        }

        /// <summary>
        ///     Invalidates the spatial index.
        /// </summary>
        public void InvalidateSpatialIndex()
        {
            InvalidateSpatialIndex(true);
        }

        /// <summary>
        /// Called after spatial index is invalidated.
        /// </summary>
        protected virtual void OnSpatialIndexInvalidated()
        { }
        #endregion

        #region FrameworkElement/UIElement callback overrides.

        /// <summary>
        ///     Called when [render size changed].
        /// </summary>
        /// <param name="sizeInfo">
        ///     The <see cref="System.Windows.SizeChangedInfo" /> instance containing the event data.
        /// </param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // A render size change alters the viewport, so scroll info and the realized set are
            // refreshed.
            InvalidateScrollInfo();
            InvalidateMeasure();
        }
        #endregion
    }
}
