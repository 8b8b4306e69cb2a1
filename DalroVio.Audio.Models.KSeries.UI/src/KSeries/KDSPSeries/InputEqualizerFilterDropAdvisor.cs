/*
 * Acts as the drop target for equalizer filter types. It accepts data whose "FrameworkElement"
 * entry carries a DualRaisedCosineShelfType and shows a half-transparent snapshot of the dragged
 * element while dragging. On drop, it finds the InputEqualizerLayerControl above the container and
 * adds a filter of that type there. The position comes from the last drag position on the layer's
 * plot, converted into plot coordinates. The drag over, enter and leave hooks do nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Models.KDSPSeries;
using DalroVio.Controls.Charting;
using DalroVio.Controls.DragDrop;
using DalroVio.Windows;

namespace DalroVio.Audio.Models.KSeries.KDSPSeries
{
    public class InputEqualizerFilterDropAdvisor : IDropTargetAdvisor
    {
        private readonly UIElement m_Container;
        public bool ApplyMouseOffset
        {
            get { return true; }
        }

        public bool ClipVisualFeedbackToBounds
        {
            get { return false; }
        }

        public InputEqualizerFilterDropAdvisor(UIElement container)
        {
            m_Container = container;
        }

        #region IDropTargetAdvisor Members

        public bool IsValidDataObject(System.Windows.IDataObject obj)
        {
            var fe = obj.GetData("FrameworkElement") as FrameworkElement;
            return fe != null && fe.DataContext != null &&
                fe.DataContext is DualRaisedCosineShelfType;
        }

        public void OnDragOver(UIElement dropTarget, DragEventArgs e)
        {
        }

        public void OnDragEnter(UIElement dropTarget, DragEventArgs e)
        {
        }

        public void OnDragLeave(UIElement dropTarget, DragEventArgs e)
        {
        }

        /// <summary>
        /// Reports Copy only for payloads that IsValidDataObject would also accept, so the cursor
        /// matches the source's single supported effect.
        /// </summary>
        public DragDropEffects GetCurrentEffects(UIElement dropTarget, DragEventArgs e)
        {
            var fe = e.Data.GetData("FrameworkElement") as FrameworkElement;
            if (fe == null || fe.DataContext == null ||
                !(fe.DataContext is DualRaisedCosineShelfType))
                return DragDropEffects.None;

            return DragDropEffects.Copy;
        }

        public void OnDropCompleted(System.Windows.IDataObject obj, UIElement dropTarget, Point point)
        {
            // A direct cast: a payload that is not a FrameworkElement throws here instead of being
            // ignored.
            var fe = (FrameworkElement)obj.GetData("FrameworkElement");
            if (fe.DataContext != null &&
                fe.DataContext is DualRaisedCosineShelfType &&
                m_Container is System.Windows.FrameworkElement)
            {
                // Searches upward in the visual tree from the container for the layer that owns
                // the filters; without one, the drop is ignored.
                var layer = DalroVio.Windows.VisualTreeHelper.FindParent<InputEqualizerLayerControl>(m_Container);
                if (layer != null)
                {
                    // The plot is searched inside the layer, because drag positions are recorded
                    // against the plot element.
                    var plot = DalroVio.Windows.VisualTreeHelper.FindChild<Plot2DPanel>(layer);
                    System.Windows.Point dragPoint = default;
                    // Without a plot or a recorded position, the fixed point (1000, 0) is passed
                    // as is, with no plot-space transform.
                    var clickPoint = plot != null && DragDropManager.TryGetLastDragPosition(plot, out dragPoint) ? plot.TransformToPlotSpace(dragPoint) : new System.Windows.Point(1000, 0);

                    layer.AddFilter((DualRaisedCosineShelfType)fe.DataContext, clickPoint);
                }
            }
        }

        public UIElement GetVisualFeedback(System.Windows.IDataObject obj)
        {
            var element = obj.GetData("FrameworkElement") as UIElement;
            if (element != null)
            {
                // Width and height are read by reflection as ActualWidth and ActualHeight, so the
                // rectangle takes the element's rendered size.
                var elementType = element.GetType();
                // A VisualBrush paints a live image of the element at half opacity. Turning off
                // hit testing keeps the feedback from intercepting mouse input during the drag.
                return new Rectangle()
                {
                    Width = (double)elementType.GetProperty("ActualWidth").GetValue(element, null),
                    Height = (double)elementType.GetProperty("ActualHeight").GetValue(element, null),
                    Fill = new VisualBrush(element),
                    Opacity = 0.5,
                    IsHitTestVisible = false,
                };
            }
            return null;
        }

        public UIElement GetTopContainer()
        {
            return m_Container;
        }

        #endregion
    }
}
