/*
 * Accepts elements packed under the "FrameworkElement" key whose DataContext is a
 * DualRaisedCosineShelfType, and answers them with a move. On drop it climbs from the stored
 * container to an EqualizerLayerControl and finds the Plot2DPanel inside it. It maps the last drag
 * position into plot coordinates and adds a filter of the dragged shelf type there. The drag-over,
 * enter and leave hooks do nothing, and the drag ghost is a half-transparent snapshot of the
 * dragged element.
 */
using System.Windows;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Controls.Charting;
using DalroVio.Controls.DragDrop;
using DalroVio.Windows;

namespace DalroVio.Audio.Controls;

public class EqualizerFilterDropAdvisor : IDropTargetAdvisor
{
    #region IDropTargetAdvisor Interface
    #region IDropTargetAdvisor Property

    public bool ApplyMouseOffset => true;
    public bool ClipVisualFeedbackToBounds => false;

    public bool IsValidDataObject(IDataObject obj)
    {
        var frameworkElement = obj.GetData("FrameworkElement") as FrameworkElement;
        return frameworkElement != null && (frameworkElement.DataContext != null && frameworkElement.DataContext is DualRaisedCosineShelfType);
    }

    /// <summary>
    /// Applies the same type test as IsValidDataObject to the live event data. Anything else yields
    /// None, so no drop is offered.
    /// </summary>
    public DragDropEffects GetCurrentEffects(UIElement dropTarget, DragEventArgs e)
    {
        var frameworkElement = e.Data.GetData("FrameworkElement") as FrameworkElement;

        if (frameworkElement == null || frameworkElement.DataContext == null || !(frameworkElement.DataContext is DualRaisedCosineShelfType))
        {
            return DragDropEffects.None;
        }
        return DragDropEffects.Move;
    }

    /// <summary>
    ///IDropTargetAdvisor Methods
    /// </summary>
    #region IDropTargetAdvisor Methods
    public void OnDragOver(UIElement dropTarget, DragEventArgs e)
    {
    }

    public void OnDragEnter(UIElement dropTarget, DragEventArgs e)
    {
    }

    public void OnDragLeave(UIElement dropTarget, DragEventArgs e)
    {
    }

    public void OnDropCompleted(IDataObject obj, UIElement dropTarget, Point point)
    {
        var frameworkElement = (FrameworkElement)obj.GetData("FrameworkElement");

        // The container, not dropTarget, is where the search for the layer control starts, so it
        // must be a FrameworkElement.
        if (frameworkElement.DataContext != null && frameworkElement.DataContext is DualRaisedCosineShelfType && m_Container is FrameworkElement)
        {
            // Without an EqualizerLayerControl ancestor the drop ends with no filter added.
            var equalizerLayerControl = m_Container.FindParent<EqualizerLayerControl>();
            if (equalizerLayerControl == null)
            {
                return;
            }

            var plot2DPanel = equalizerLayerControl.FindChild<Plot2DPanel>();
            Point point_;
            // The last drag position is taken relative to plot2DPanel, and TransformToPlotSpace
            // turns it into plot units, so the filter lands where the pointer was released.
            if (plot2DPanel != null && DragDropManager.TryGetLastDragPosition(plot2DPanel, out point_))
            {
                var _point = plot2DPanel.TransformToPlotSpace(point_);
                equalizerLayerControl.AddFilter((DualRaisedCosineShelfType)frameworkElement.DataContext, _point);
            }
            else
            {
                // With no panel or no recorded position, the filter goes to the fixed plot point
                // (1000, 0).
                equalizerLayerControl.AddFilter((DualRaisedCosineShelfType)frameworkElement.DataContext, new Point(1000, 0));
            }
        }
    }

    public UIElement GetVisualFeedback(IDataObject obj)
    {
        var element = obj.GetData("FrameworkElement") as UIElement;
        if (element != null)
        {
            // ActualWidth and ActualHeight are read through reflection, so the ghost matches the
            // element's rendered size. The VisualBrush mirrors its look, and IsHitTestVisible
            // false keeps the ghost from catching the mouse during the drag.
            var type = element.GetType();
            return new System.Windows.Shapes.Rectangle
            {
                Width = (double)type.GetProperty("ActualWidth").GetValue(element, null),
                Height = (double)type.GetProperty("ActualHeight").GetValue(element, null),
                Fill = new System.Windows.Media.VisualBrush(element),
                Opacity = 0.5,
                IsHitTestVisible = false
            };
        }
        else
        {
            return null;
        }
    }

    #endregion IDropTargetAdvisor Methods
    #endregion IDropTargetAdvisor Property

    #endregion IDropTargetAdvisor Interface

    #region Fields

    /// <summary>
    /// Given at construction. OnDropCompleted starts its parent search here, and GetTopContainer
    /// returns it.
    /// </summary>
    private readonly UIElement m_Container;

    #endregion Fields

    #region Constructs

    /// <summary>
    /// Initializes a new instance of the <see cref="EqualizerFilterDropAdvisor"/> class.
    /// </summary>
    /// <param name="container">The container.</param>
    public EqualizerFilterDropAdvisor(UIElement container)
    {
        m_Container = container;
    }

    /// <summary>
    /// Gets the top container.
    /// </summary>
    public UIElement GetTopContainer()
    {
        return m_Container;
    }

    #endregion Constructs
}
