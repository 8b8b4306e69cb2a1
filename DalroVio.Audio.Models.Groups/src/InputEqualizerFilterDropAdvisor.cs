/*
 * Accepts a drag whose data holds, under the "FrameworkElement" format, an element bound to a
 * DualRaisedCosineShelfType. On drop it searches upward from its container for an
 * InputEqualizerLayerControl and maps the cursor into the coordinates of the Plot2DPanel inside
 * it. It then calls AddFilter with the shelf type and that point. While dragging, it shows a
 * half-transparent snapshot of the dragged element.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Controls.Charting;
using DalroVio.Controls.DragDrop;
using DalroVio.Windows;
using DalroVio.Windows.Input;
using System.Windows.Input;
using VisualTreeHelper = DalroVio.Windows.VisualTreeHelper;
using Mouse = DalroVio.Windows.Input.Mouse;

namespace DalroVio.Audio.Models.Groups
{
    public class InputEqualizerFilterDropAdvisor : IDropTargetAdvisor
    {
        private readonly UIElement m_Container;

        #region IDropTargetAdvisor Members

        public bool ApplyMouseOffset => true;

        public bool ClipVisualFeedbackToBounds => false;

        public InputEqualizerFilterDropAdvisor(UIElement container)
        {
            m_Container = container;
        }

        public bool IsValidDataObject(IDataObject obj)
        {
            var fe = obj.GetData("FrameworkElement") as FrameworkElement;
            if (fe != null)
                if (fe.DataContext != null)
                    if (fe.DataContext is DualRaisedCosineShelfType)
                        return true;
            return false;
        }

        public DragDropEffects GetCurrentEffects(UIElement dropTarget, DragEventArgs e)
        {
            e.GetPosition(dropTarget);
            // This is the same test as IsValidDataObject, and it offers only Copy, matching the
            // drag source's SupportedEffects.
            var fe = e.Data.GetData("FrameworkElement") as FrameworkElement;
            if (fe != null)
                if (fe.DataContext != null)
                    if (fe.DataContext is DualRaisedCosineShelfType)
                        return DragDropEffects.Copy;
            return DragDropEffects.None;
        }

        // The drag manager takes the effect from GetCurrentEffects after each of these events;
        // this advisor keeps no drag state, so they leave the event as it is.
        public void OnDragEnter(UIElement dropTarget, DragEventArgs e) { }

        public void OnDragOver(UIElement dropTarget, DragEventArgs e) { }

        public void OnDragLeave(UIElement dropTarget, DragEventArgs e) { }

        public void OnDropCompleted(IDataObject obj, UIElement dropTarget, Point point)
        {
            // This reads back the element the drag source stored under the "FrameworkElement"
            // format.
            var src = (FrameworkElement) obj.GetData("FrameworkElement");
            if (src.DataContext != null)
            {
                if (src.DataContext is DualRaisedCosineShelfType)
                {
                    // The container must be a FrameworkElement for a filter to be added; otherwise
                    // the drop has no effect.
                    var fe = m_Container as FrameworkElement;
                    if (fe != null)
                    {
                        // The layer control is searched upward from the container. If the
                        // container sits inside no InputEqualizerLayerControl, nothing is added.
                        var parents = VisualTreeHelper.FindParent<InputEqualizerLayerControl>(m_Container);
                        if (parents != null)
                        {
                            Point pt;
                            var plotArea = VisualTreeHelper.FindChild<Plot2DPanel>(parents);
                            if (plotArea != null)
                            {
                                // The cursor is read at drop time relative to the plot panel, so
                                // the point argument of this method is not used for placement.
                                pt = plotArea.TransformToPlotSpace(Mouse.GetCursorPosition(plotArea));
                            }
                            else
                            {
                                // Without a plot panel the filter is still added, at the fixed
                                // point (1000, 0).
                                pt = new Point(1000, 0);
                            }

                            parents.AddFilter((DualRaisedCosineShelfType)src.DataContext, pt);
                        }
                    }
                }
            }
        }

        public UIElement GetVisualFeedback(IDataObject obj)
        {
            // The rectangle matches the element's rendered size, read by reflection from its
            // runtime type. A VisualBrush paints the element's live look at half opacity, and hit
            // testing is turned off so the feedback takes no mouse hits.
            var src = (UIElement) obj.GetData("FrameworkElement");
            var type = src.GetType();

            return new Rectangle
                   {
                       Width = (double) type.GetProperty("ActualWidth").GetValue(src, null),
                       Height = (double) type.GetProperty("ActualHeight").GetValue(src, null),
                       Fill = new VisualBrush(src),
                       Opacity = 0.5,
                       IsHitTestVisible = false
                   };
        }

        /// <summary>
        /// This container is also the starting point for the parent search in OnDropCompleted.
        /// </summary>
        public UIElement GetTopContainer()
        {
            return m_Container;
        }

        #endregion
    }
}
