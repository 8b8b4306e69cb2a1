namespace DalroVio.Controls.Designer
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Items panel of a <see cref="DesignerBox"/>: children are placed by <see cref="Canvas.LeftProperty"/>
    /// and <see cref="Canvas.TopProperty"/>, and the panel asks for the room its children cover so the
    /// surrounding scroll viewer can reach every item.
    /// </summary>
    public class DesignerCanvas : Canvas
    {
        /// <summary>
        /// An item view model that remembers where its designer item stands.
        /// </summary>
        public interface IPositionAware
        {
            double Top { get; set; }

            double Left { get; set; }

            /// <summary>
            /// False until a position was stored; the box then places the item itself.
            /// </summary>
            bool IsPositionValid { get; set; }
        }

        /// <summary>
        /// Raised after every arrange of the children, so anchors and connections can follow the items.
        /// </summary>
        public static readonly RoutedEvent ChildrenLayoutChangedEvent = EventManager.RegisterRoutedEvent(
            "ChildrenLayoutChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DesignerCanvas));

        public event RoutedEventHandler ChildrenLayoutChanged
        {
            add { AddHandler(ChildrenLayoutChangedEvent, value); }
            remove { RemoveHandler(ChildrenLayoutChangedEvent, value); }
        }

        /// <summary>
        /// The largest room the children have taken so far; the canvas does not shrink below it until
        /// <see cref="ResetManualBounds"/>.
        /// </summary>
        private Size m_manualBounds;

        /// <summary>
        /// Forgets the room the canvas was stretched to, so it measures its present children only.
        /// </summary>
        public void ResetManualBounds()
        {
            m_manualBounds = new Size();
            InvalidateMeasure();
        }

        protected override Size MeasureOverride(Size constraint)
        {
            var size = m_manualBounds;

            foreach (UIElement child in InternalChildren)
            {
                if (child == null)
                {
                    continue;
                }

                child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

                var left = GetLeft(child);
                var top = GetTop(child);
                left = double.IsNaN(left) ? 0 : left;
                top = double.IsNaN(top) ? 0 : top;

                size.Width = Math.Max(size.Width, left + child.DesiredSize.Width);
                size.Height = Math.Max(size.Height, top + child.DesiredSize.Height);
            }

            m_manualBounds = size;
            return size;
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            var result = base.ArrangeOverride(arrangeSize);

            RaiseEvent(new RoutedEventArgs(ChildrenLayoutChangedEvent, this));

            return result;
        }
    }
}
