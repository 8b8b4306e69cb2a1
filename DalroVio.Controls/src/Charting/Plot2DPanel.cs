/*
 * Canvas that lays out Plot2D children, placed either directly or as items of an ItemsControl, and
 * maps them into its area through one shared MatrixTransform. Added visuals are registered by hash
 * code in a table of weak references. When an item container is not ready yet, registration waits
 * for its Initialized or Loaded event. Each registered plot gets the shared transform, a
 * bounds-change subscription and bindings to the panel's scale providers. A change to plot bounds,
 * scale providers, flips, the bounds override or the render size reruns UpdatePlotTransform. That
 * method unions the plot bounds, scales them, rebuilds the fill-view matrix and publishes Bounds
 * to listeners and to an ancestor PlotBox.
 */
namespace DalroVio.Controls.Charting
{
    using DalroVio.Windows.Extensions;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;

    /// <summary>
    /// Use a PlotPanel to set ItemsPanel if you need to display a ItemsSource.
    /// </summary>
    public class Plot2DPanel : Canvas, IWeakEventListener
    {
        /// <summary>
        /// Bubbling routed event raised from OnBoundsChanged each time the Bounds value actually
        /// changes.
        /// </summary>
        public static readonly RoutedEvent BoundsChangedEvent = EventManager.RegisterRoutedEvent("BoundsChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Plot2DPanel));

        public event RoutedEventHandler BoundsChanged
        {
            add { AddHandler(BoundsChangedEvent, value); }
            remove { RemoveHandler(BoundsChangedEvent, value); }
        }

        /// <summary>
        /// Both scale providers default to ScaleProvider.Default and are coerced through
        /// ScaleHelper.DefaultCoerceCallback; a change runs the matching virtual hook and then
        /// UpdatePlotTransform.
        /// </summary>
        public static readonly DependencyProperty HorizontalScaleProviderProperty = DependencyProperty.Register("HorizontalScaleProvider", typeof(ScaleProvider), typeof(Plot2DPanel), new UIPropertyMetadata(ScaleProvider.Default, new PropertyChangedCallback(OnHorizontalScaleProviderPropertyChanged), new CoerceValueCallback(ScaleHelper.DefaultCoerceCallback)));
        public static readonly DependencyProperty VerticalScaleProviderProperty = DependencyProperty.Register("VerticalScaleProvider", typeof(ScaleProvider), typeof(Plot2DPanel), new UIPropertyMetadata(ScaleProvider.Default, new PropertyChangedCallback(OnVerticalScaleProviderPropertyChanged), new CoerceValueCallback(ScaleHelper.DefaultCoerceCallback)));
        /// <summary>
        /// When non-null, BoundsOverride replaces the union of plot bounds in UpdatePlotTransform;
        /// setting it back to null returns to the computed union.
        /// </summary>
        public static readonly DependencyProperty BoundsOverrideProperty = DependencyProperty.Register("BoundsOverride", typeof(Rect?), typeof(Plot2DPanel), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(OnBoundsOverrideChanged)));
        /// <summary>
        /// Read-only outside the class: only UpdatePlotTransform writes it, through the private
        /// setter, and its callback forwards the value to a PlotBox ancestor and raises
        /// BoundsChanged.
        /// </summary>
        private static readonly DependencyPropertyKey BoundsKey = DependencyProperty.RegisterReadOnly("Bounds", typeof(Rect), typeof(Plot2DPanel), new FrameworkPropertyMetadata(Rect.Empty, FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(OnBoundsChanged)));
        public static readonly DependencyProperty BoundsProperty = BoundsKey.DependencyProperty;
        public static readonly DependencyProperty FlipHorizontallyProperty = DependencyProperty.Register("FlipHorizontally", typeof(bool), typeof(Plot2DPanel), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(OnFlipHorizontallyChanged)));
        /// <summary>
        /// Vertical flip defaults to true while horizontal flip defaults to false; both are passed
        /// straight to the fill-view matrix computation.
        /// </summary>
        public static readonly DependencyProperty FlipVerticallyProperty = DependencyProperty.Register("FlipVertically", typeof(bool), typeof(Plot2DPanel), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(OnFlipVerticallyChanged)));

        static Plot2DPanel()
        {
            Panel.ZIndexProperty.OverrideMetadata(typeof(Plot2DPanel), new FrameworkPropertyMetadata(0));
            // ClipToBounds defaults to true for this panel, so plot content mapped outside the
            // panel's area is clipped.
            ClipToBoundsProperty.OverrideMetadata(typeof(Plot2DPanel), new FrameworkPropertyMetadata(true));
        }

        private static void OnHorizontalScaleProviderPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Plot2DPanel control = (Plot2DPanel)obj;
            // The subclass hook runs before the transform is rebuilt, so an override sees the new
            // provider before UpdatePlotTransform reads it.
            control.OnHorizontalScaleProviderChanged();
            control.UpdatePlotTransform();
        }

        private static void OnVerticalScaleProviderPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Plot2DPanel control = (Plot2DPanel)obj;
            control.OnVerticalScaleProviderChanged();
            control.UpdatePlotTransform();
        }

        private static void OnBoundsOverrideChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Plot2DPanel control = (Plot2DPanel)obj;
            control.UpdatePlotTransform();
        }

        private static void OnFlipHorizontallyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Plot2DPanel control = (Plot2DPanel)obj;
            control.UpdatePlotTransform();
        }

        private static void OnFlipVerticallyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Plot2DPanel control = (Plot2DPanel)obj;
            control.UpdatePlotTransform();
        }

        private static void OnBoundsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Plot2DPanel control = (Plot2DPanel)obj;
            // Bounds are mirrored into the nearest PlotBox ancestor, whose own Bounds has no
            // public setter; the routed event is raised whether or not such an ancestor is found.
            PlotBox plotBox = DalroVio.Windows.VisualTreeHelper.FindParent<PlotBox>(control, null, -1);

            if (plotBox != null)
            {
                plotBox._SetBounds((Rect)e.NewValue);
            }

            control.RaiseEvent(new RoutedEventArgs(BoundsChangedEvent, control));
        }

        public Rect? BoundsOverride
        {
            get { return (Rect?)GetValue(BoundsOverrideProperty); }
            set { SetValue(BoundsOverrideProperty, value); }
        }

        public Rect Bounds
        {
            get { return (Rect)GetValue(BoundsProperty); }
            private set { SetValue(BoundsKey, value); }
        }

        public bool FlipHorizontally
        {
            get { return (bool)GetValue(FlipHorizontallyProperty); }
            set { SetValue(FlipHorizontallyProperty, value); }
        }

        public bool FlipVertically
        {
            get { return (bool)GetValue(FlipVerticallyProperty); }
            set { SetValue(FlipVerticallyProperty, value); }
        }

        public ScaleProvider HorizontalScaleProvider
        {
            get { return (ScaleProvider)GetValue(HorizontalScaleProviderProperty); }
            set { SetValue(HorizontalScaleProviderProperty, value); }
        }

        public ScaleProvider VerticalScaleProvider
        {
            get { return (ScaleProvider)GetValue(VerticalScaleProviderProperty); }
            set { SetValue(VerticalScaleProviderProperty, value); }
        }

        /// <summary>
        /// One transform instance shared by every registered plot: rewriting its Matrix moves all
        /// plots at once without touching each plot.
        /// </summary>
        private readonly MatrixTransform m_PlotTransform;
        /// <summary>
        /// Keyed by the hash code of the visual child that was added (the plot itself or its item
        /// container), holding the plot weakly so the panel does not keep it alive; dead entries
        /// are pruned in ComputeBounds.
        /// </summary>
        private readonly Dictionary<int, WeakReference> m_Plots;

        public Plot2DPanel()
        {
            m_PlotTransform = new MatrixTransform();
            m_Plots = new Dictionary<int, WeakReference>();
        }

        #region IWeakEventListener Members

        /// <summary>
        /// Dispatches weak events by manager type: container Initialized and Loaded resume a
        /// deferred TryAddPlot, and a plot's BoundsChanged rebuilds the transform; other managers
        /// are reported as not handled.
        /// </summary>
        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(DalroVio.Controls.Events.FrameworkElement.InitializedWeakEventManager))
            {
                OnElementInitialized(sender, e);
                return true;
            }

            if (managerType == typeof(DalroVio.Controls.Events.FrameworkElement.LoadedWeakEventManager))
            {
                OnElementLoaded(sender, (RoutedEventArgs)e);
                return true;
            }

            if (managerType == typeof(DalroVio.Controls.Charting.Events.Plot2D.BoundsChangedWeakEventManager))
            {
                OnPlotBoundsChanged(sender, (RoutedEventArgs)e);
                return true;
            }

            return false;
        }
        #endregion

        #region Override Methods

        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
        {
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);

            // Removal is handled before addition; either argument can be null when only one side
            // of the change happened.
            if (visualRemoved != null)
            {
                TryRemovePlot(visualRemoved);
            }

            if (visualAdded != null)
            {
                TryAddPlot(visualAdded);
            }
        }
        #endregion

        #region Event Handlers
        private void OnPlotBoundsChanged(object sender, RoutedEventArgs e)
        {
            UpdatePlotTransform();
        }
        #endregion

        #region Protected and Private Methods
        protected virtual void OnHorizontalScaleProviderChanged()
        { }
        protected virtual void OnVerticalScaleProviderChanged()
        { }
        private void UpdatePlotTransform()
        {
            // An override wins over the computed union; with no override and no live plots the
            // union is Rect.Empty.
            Rect bounds = BoundsOverride ?? ComputeBounds();
            // Bounds go through the scale providers before fitting, so the matrix fits the scaled
            // rectangle into ActualWidth by ActualHeight.
            Rect scaledRect = ScaleHelper.Transform(bounds, HorizontalScaleProvider, VerticalScaleProvider);
            Point topLeft, bottomRight;
            m_PlotTransform.Matrix = DalroVio.Graphics.Windows.Utilities.ComputeFillViewTransformMatrix(scaledRect, ActualWidth, ActualHeight, FlipHorizontally, FlipVertically, out topLeft, out bottomRight);
            // Bounds keeps the unscaled rectangle and is written after the matrix, so
            // OnBoundsChanged listeners already see the updated transform; writing an equal value
            // raises no callback.
            Bounds = bounds;
        }
        /// <summary>
        /// Unions the Bounds of every plot still alive; for example, plots at (0,0,10,5) and
        /// (5,-2,10,4) give (0,-2,15,7). A union with Rect.Empty yields the other rectangle, so the
        /// first live plot seeds the result.
        /// </summary>
        private Rect ComputeBounds()
        {
            List<int> expiredReferences = new List<int>();
            Rect bounds = Rect.Empty;

            foreach (var plot in m_Plots)
            {
                Plot2D item = plot.Value.Target as Plot2D;

                if (item != null)
                {
                    bounds = Rect.Union(bounds, item.Bounds);
                }
                else
                {
                    expiredReferences.Add(plot.Key);
                }
            }

            // Dead keys are collected first and removed after the loop because a Dictionary cannot
            // be modified while it is being enumerated.
            foreach (var hashCode in expiredReferences)
            {
                m_Plots.Remove(hashCode);
            }

            return bounds;
        }
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // The fill-view matrix depends on ActualWidth and ActualHeight, so every resize
            // rebuilds it.
            UpdatePlotTransform();
        }
        /// <summary>
        /// Transforms the specified point from visual space to plot space.
        /// </summary>
        /// <param name="point">The point in view space.</param>
        /// <returns>The point in plot space.</returns>
        public Point TransformToPlotSpace(Point point)
        {
            // Runs the steps of TransformFromPlotSpace in reverse order: first the inverse matrix,
            // then AntiTransform to undo the scale providers.
            return ScaleHelper.AntiTransform(m_PlotTransform.Inverse.Transform(point), HorizontalScaleProvider, VerticalScaleProvider);
        }
        /// <summary>
        /// Transforms the specified point from plot space to visual space.
        /// </summary>
        /// <param name="point">The point in plot space.</param>
        /// <returns>The point in view space.</returns>
        public Point TransformFromPlotSpace(Point point)
        {
            // Plot to view: the scale providers are applied first, then the shared matrix.
            return m_PlotTransform.Transform(ScaleHelper.Transform(point, HorizontalScaleProvider, VerticalScaleProvider));
        }
        /// <summary>
        /// Try to transform the specified point from plot space to visual space.
        /// </summary>
        /// <param name="point">The point in plot space.</param>
        /// <param name="transformedPoint">The point in view space.</param>
        /// <returns>true if the point was transformed, otherwise false is returned.</returns>
        public bool TryTransformFromPlotSpace(Point point, out Point transformedPoint)
        {
            // Inverse of a MatrixTransform is null when its matrix is singular; in that case the
            // method returns false and yields the default point.
            GeneralTransform inverse = m_PlotTransform.Inverse;

            if (inverse != null)
            {
                transformedPoint = m_PlotTransform.Transform(ScaleHelper.Transform(point, HorizontalScaleProvider, VerticalScaleProvider));
                return true;
            }

            transformedPoint = new Point();
            return false;
        }
        /// <summary>
        /// Transforms the specified rectangle from visual space to plot space.
        /// </summary>
        /// <param name="rect">The rectangle in view space.</param>
        /// <returns>The rectangle in plot space.</returns>
        public Rect TransformToPlotSpace(Rect rect)
        {
            return m_PlotTransform.TransformBounds(rect);
        }
        /// <summary>
        /// Transforms the specified rectangle from plot space to visual space.
        /// </summary>
        /// <param name="rect">The rectangle in plot space.</param>
        /// <returns>The rectangle in view space.</returns>
        public Rect TransformFromPlotSpace(Rect rect)
        {
            return m_PlotTransform.Inverse.TransformBounds(rect);
        }
        /// <summary>
        /// Try to transform the specified rectangle from plot space to visual space.
        /// </summary>
        /// <param name="rect">The rectangle in plot space.</param>
        /// <param name="transformedRect">The rectangle in view space.</param>
        /// <returns>true if the rectangle was transformed, otherwise false is returned.</returns>
        public bool TryTransformFromPlotSpace(Rect rect, Rect transformedRect)
        {
            GeneralTransform inverse = m_PlotTransform.Inverse;

            if (inverse != null)
            {
                transformedRect = inverse.TransformBounds(rect);
                return true;
            }

            transformedRect = Rect.Empty;
            return false;
        }

        #endregion

        #region Events Manager
        private void StartListenToInitializedEvent(FrameworkElement element)
        {
            // Removing before adding keeps a single registration per element if this is called
            // again for the same element; the Loaded and BoundsChanged pairs below follow the same
            // pattern.
            StopListenToInitializedEvent(element);
            DalroVio.Controls.Events.FrameworkElement.InitializedWeakEventManager.AddListener(element, this);
        }
        private void StopListenToInitializedEvent(FrameworkElement element)
        {
            DalroVio.Controls.Events.FrameworkElement.InitializedWeakEventManager.RemoveListener(element, this);
        }
        private void StartListenToLoadedEvent(FrameworkElement element)
        {
            StopListenToLoadedEvent(element);
            DalroVio.Controls.Events.FrameworkElement.LoadedWeakEventManager.AddListener(element, this);
        }
        private void StopListenToLoadedEvent(FrameworkElement element)
        {
            DalroVio.Controls.Events.FrameworkElement.LoadedWeakEventManager.RemoveListener(element, this);
        }
        private void StartListenToBoundsChangedEvent(Plot2D plot)
        {
            StopListenToBoundsChangedEvent(plot);
            DalroVio.Controls.Charting.Events.Plot2D.BoundsChangedWeakEventManager.AddListener(plot, this);
        }
        private void StopListenToBoundsChangedEvent(Plot2D plot)
        {
            DalroVio.Controls.Charting.Events.Plot2D.BoundsChangedWeakEventManager.RemoveListener(plot, this);
        }

        #endregion

        #region Events Handlers

        /// <summary>
        /// Returns true when a plot was registered, false when the child cannot hold one, and null
        /// when registration waits for the container to be initialized or loaded. A Plot2D child is
        /// taken directly; otherwise only a panel acting as an ItemsControl's items host looks
        /// inside containers.
        /// </summary>
        private bool? TryAddPlot(DependencyObject obj)
        {
            Plot2D plot = obj as Plot2D;

            if (plot != null)
            {
                OnPlotAdded(obj, plot);
                return true;
            }
            else if (IsItemsHost == false || ItemsControl.GetItemsOwner(this) == null)
            {
                return false;
            }
            else
            {
                FrameworkElement element = obj as FrameworkElement;

                // A child that is not a FrameworkElement, or the panel itself, is not considered.
                if (element == null || element == this)
                {
                    return false;
                }
                else if (element.IsInitialized == false)
                {
                    // Deferred: OnElementInitialized calls back into this method, which may then
                    // wait again until Loaded.
                    StartListenToInitializedEvent(element);
                    return null;
                }
                else if (element.IsLoaded == false)
                {
                    StartListenToLoadedEvent(element);
                    return null;
                }
                else
                {
                    // The container is ready, so the plot is searched for in its generated
                    // content, and the container rather than the plot becomes the dictionary key.
                    if (TryGetPlot(element, out plot))
                    {
                        OnPlotAdded(obj, plot);
                        return true;
                    }

                    return false;
                }
            }
        }
        private void OnElementInitialized(object sender, EventArgs e)
        {
            FrameworkElement element = (FrameworkElement)sender;
            StopListenToInitializedEvent(element);
            TryAddPlot(element);
        }
        private void OnElementLoaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement element = (FrameworkElement)sender;
            StopListenToLoadedEvent(element);
            // Applying the template first creates the ContentPresenter that TryGetPlot searches
            // for.
            element.ApplyTemplate();
            TryAddPlot(element);
        }
        /// <summary>
        /// Finds the plot generated for an item container. The container's ContentPresenter must
        /// show the same item the generator maps to that container, and after its template is
        /// applied it must have exactly one visual child, which must be a Plot2D. Examples are a
        /// Plot2D item or a data template whose root is a Plot2D. Any other case gives null and
        /// false.
        /// </summary>
        public bool TryGetPlot(UIElement parent, out Plot2D plot)
        {
            if (IsItemsHost)
            {
                ItemsControl owner = ItemsControl.GetItemsOwner(this);

                if (owner != null)
                {
                    ContentPresenter presenter = DalroVio.Windows.VisualTreeHelper.FindChild<ContentPresenter>(parent, null, -1);

                    if (presenter != null && presenter.Content != null && presenter.Content.Equals(owner.ItemContainerGenerator.ItemFromContainer(parent)))
                    {
                        presenter.ApplyTemplate();

                        if (System.Windows.Media.VisualTreeHelper.GetChildrenCount(presenter) == 1)
                        {
                            plot = System.Windows.Media.VisualTreeHelper.GetChild(presenter, 0) as Plot2D;
                            return plot != null;
                        }
                    }
                }
            }

            plot = null;
            return false;
        }
        private void OnPlotAdded(DependencyObject parent, Plot2D plot)
        {
            // Adding again under a hash code already present replaces the old reference, where
            // Dictionary.Add would throw.
            int hashCode = parent.GetHashCode();
            var reference = new WeakReference(plot);

            if (m_Plots.ContainsKey(hashCode))
            {
                m_Plots[hashCode] = reference;
            }
            else
            {
                m_Plots.Add(hashCode, reference);
            }

            // Every plot receives the same shared transform instance, listens for BoundsChanged
            // and binds both scale providers to this panel's; the transform is then rebuilt to
            // include the new plot's bounds.
            plot.Transform = m_PlotTransform;
            StartListenToBoundsChangedEvent(plot);
            plot.SetBinding(Plot2D.HorizontalScaleProviderProperty, this, new PropertyPath("HorizontalScaleProvider"), null, null, BindingMode.Default);
            plot.SetBinding(Plot2D.VerticalScaleProviderProperty, this, new PropertyPath("VerticalScaleProvider"), null, null, BindingMode.Default);
            UpdatePlotTransform();
        }
        private bool TryRemovePlot(DependencyObject parent)
        {
            bool removed = false;
            // Only a live plot is detached and reported as removed; if its target was already
            // collected, the entry stays until ComputeBounds prunes it and false is returned.
            int hashCode = parent.GetHashCode();

            if (m_Plots.TryGetValue(hashCode, out var reference))
            {
                if (reference.Target is Plot2D plot)
                {
                    removed = m_Plots.Remove(hashCode);
                    OnPlotRemoved(plot);
                }
            }

            if (parent is FrameworkElement element)
            {
                element.Loaded -= OnElementLoaded;
                element.Initialized -= OnElementInitialized;
            }

            return removed;
        }
        private void OnPlotRemoved(Plot2D plot)
        {
            StopListenToBoundsChangedEvent(plot);
            // Undoes OnPlotAdded: identity transform, the scale-provider bindings cleared with
            // ClearValue, and bounds recomputed without this plot.
            plot.Transform = Transform.Identity;
            plot.ClearValue(Plot2D.HorizontalScaleProviderProperty);
            plot.ClearValue(Plot2D.VerticalScaleProviderProperty);
            UpdatePlotTransform();
        }

        #endregion
    }
}
