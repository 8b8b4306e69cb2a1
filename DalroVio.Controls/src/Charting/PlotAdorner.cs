/*
 * Hosts a PlotController over a Plot2D in an adorner layer, with one adorner per plot remembered
 * in a read-only attached property. AddAdorner creates the adorner or moves it into the given
 * layer. The constructor records the adorner on the plot, subscribes weakly to the plot's
 * TransformChanged and IsVisibleChanged events, and applies the plot's PlotControllerStyle value
 * to the controller. A transform change asks the layer to re-lay out adorners for the plot, and a
 * visibility change copies the plot's Visibility onto the adorner.
 */
namespace DalroVio.Controls.Charting
{
    using DalroVio.Events;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;
    /// <summary>
    /// Adorner Control to draw the PlotControl
    /// </summary>
    public class PlotAdorner : Adorner, IWeakEventListener
    {
        private readonly PlotController m_Control;
        private readonly VisualCollection m_VisualChildren;
        /// <summary>
        /// Set only from the constructor; RemoveAdorner leaves it in place, so a later AddAdorner
        /// on the same plot reuses the same adorner instance.
        /// </summary>
        private static readonly DependencyPropertyKey PlotAdornerKey = DependencyProperty.RegisterAttachedReadOnly("PlotAdorner", typeof(PlotAdorner), typeof(PlotAdorner), new UIPropertyMetadata(null));
        protected static readonly DependencyProperty PlotAdornerProperty = PlotAdornerKey.DependencyProperty;
        /// <summary>
        /// Style for the controller; changing it on a plot that already has an adorner restyles
        /// that controller at once, otherwise the constructor picks it up.
        /// </summary>
        public static readonly DependencyProperty PlotControllerStyleProperty = DependencyProperty.RegisterAttached("PlotControllerStyle", typeof(Style), typeof(PlotAdorner), new UIPropertyMetadata(null, new PropertyChangedCallback(OnPlotControllerStylePropertyChanged)));

        private static void OnPlotControllerStylePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // On anything other than a Plot2D the value is stored but has no effect here.
            Plot2D plot = obj as Plot2D;

            if (plot != null)
            {
                PlotAdorner adorner = GetPlotAdorner(plot);

                if (adorner != null)
                {
                    adorner.UpdatePlotControllerStyle();
                }
            }
        }

        [AttachedPropertyBrowsableForType(typeof(Plot2D))]
        protected static PlotAdorner GetPlotAdorner(Plot2D plot)
        {
            return (PlotAdorner)plot.GetValue(PlotAdornerProperty);
        }
        private static void SetPlotAdorner(Plot2D plot, PlotAdorner value)
        {
            plot.SetValue(PlotAdornerKey, value);
        }

        [AttachedPropertyBrowsableForType(typeof(Plot2D))]
        public static Style GetPlotControllerStyle(Plot2D plot)
        {
            return (Style)plot.GetValue(PlotControllerStyleProperty);
        }
        public static void SetPlotControllerStyle(Plot2D plot, Style value)
        {
            plot.SetValue(PlotControllerStyleProperty, value);
        }

        /// <summary>
        /// A null plot throws and a null layer returns null without creating anything. The layer is
        /// set to clip its content, which applies to every adorner in it.
        /// </summary>
        public static PlotAdorner AddAdorner(Plot2D plot, AdornerLayer layer)
        {
            if (plot == null)
            {
                throw new ArgumentNullException("plot");
            }

            if (layer == null)
                return null;

            layer.ClipToBounds = true;
            PlotAdorner adorner = GetPlotAdorner(plot);

            if (adorner == null)
            {
                adorner = new PlotAdorner(plot);
                layer.Add(adorner);
            }
            else
            {
                AdornerLayer parent = adorner.Parent as AdornerLayer;

                // An adorner already in another layer is moved; one already in this layer is left
                // as is.
                if (parent != layer)
                {
                    if (parent != null)
                    {
                        parent.Remove(adorner);
                    }

                    layer.Add(adorner);
                }
            }

            // Layout is refreshed in the target layer whether the adorner was new, moved or
            // unchanged.
            adorner.Update();
            return adorner;
        }
        public static void RemoveAdorner(Plot2D plot)
        {
            if (plot == null)
            {
                throw new ArgumentNullException("plot");
            }

            PlotAdorner adorner = GetPlotAdorner(plot);

            if (adorner != null)
            {
                AdornerLayer layer = adorner.Parent as AdornerLayer;

                if (layer != null)
                {
                    layer.Remove(adorner);
                }
            }
        }

        protected override int VisualChildrenCount
        {
            get { return m_VisualChildren.Count; }
        }
        /// <summary>
        /// Private: adorners are created only through AddAdorner. The attached property is set
        /// before listening and styling, so GetPlotAdorner finds this adorner from then on.
        /// </summary>
        private PlotAdorner(Plot2D plot)
            : base(plot)
        {
            if (plot == null)
            {
                throw new ArgumentNullException("plot");
            }

            m_VisualChildren = new VisualCollection(this);
            m_Control = new PlotController(plot);
            // The controller is the only visual child, exposed through GetVisualChild and
            // VisualChildrenCount.
            m_VisualChildren.Add(m_Control);
            SetPlotAdorner(plot, this);
            StartListenToAllEvents(plot);
            UpdatePlotControllerStyle();
        }

        #region IWeakEventListener Members
        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(DalroVio.Controls.Charting.Events.Plot2D.TransformChangedWeakEventManager))
            {
                OnPlotTransformChanged(sender, (RoutedEventArgs)e);
                return true;
            }

            if (managerType == typeof(DalroVio.Controls.Events.UIElement.IsVisibleChangedWeakEventManager))
            {
                OnPlotIsVisibleChanged(sender, ((EventArgsWrapper<DependencyPropertyChangedEventArgs>)e).Value);
                return true;
            }

            return false;
        }
        #endregion

        #region Event Handlers

        private void OnPlotTransformChanged(object sender, RoutedEventArgs e)
        {
            Update();
        }
        private void OnPlotIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Copies Visibility rather than IsVisible, so the adorner follows the plot's own
            // Hidden or Collapsed setting.
            Visibility = ((Plot2D)sender).Visibility;
        }
        #endregion

        protected override Visual GetVisualChild(int index)
        {
            return m_VisualChildren[index];
        }
        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement child in m_VisualChildren)
            {
                // Each child fills the whole adorner area starting at its origin.
                child.Arrange(new Rect(finalSize));
            }

            return finalSize;
        }

        private void UpdatePlotControllerStyle()
        {
            Style style = GetPlotControllerStyle((Plot2D)AdornedElement);
            m_Control.Style = style;
        }
        private void Update()
        {
            AdornerLayer layer = Parent as AdornerLayer;

            if (layer != null)
            {
                // Asks the layer to re-lay out the adorners of the plot; does nothing while the
                // adorner is not in a layer.
                layer.Update(AdornedElement);
            }
        }

        #region Events manager
        private void StartListenToAllEvents(Plot2D source)
        {
            StopListenToAllEvents(source);
            DalroVio.Controls.Charting.Events.Plot2D.TransformChangedWeakEventManager.AddListener(source, this);
            DalroVio.Controls.Events.UIElement.IsVisibleChangedWeakEventManager.AddListener(source, this);
        }
        private void StopListenToAllEvents(Plot2D source)
        {
            DalroVio.Controls.Charting.Events.Plot2D.TransformChangedWeakEventManager.RemoveListener(source, this);
            DalroVio.Controls.Events.UIElement.IsVisibleChangedWeakEventManager.RemoveListener(source, this);
        }
        #endregion
    }
}
