/*
 * Lets an enabled element be dragged only when its DataContext is a DualRaisedCosineShelfType, and
 * offers only a move. IsDraggable applies that test. GetDataObject repeats it before wrapping the
 * element under the "FrameworkElement" key, which EqualizerFilterDropAdvisor reads back on drop.
 */
using System.Windows;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Controls.DragDrop;

namespace DalroVio.Audio.Controls;

public class EqualizerFilterDragAdvisor : IDragSourceAdvisor
{
    #region Fields

    /// <summary>
    /// Set at construction and returned unchanged by GetTopContainer. The advisor's own methods
    /// never read it.
    /// </summary>
    private readonly UIElement m_Container;

    #endregion Fields

    #region IDragSourceAdvisor Interface

    /// <summary>
    /// IDragSourceAdvisor Property
    /// </summary>
    #region IDragSourceAdvisor Property

    public UIElement SourceUI { get; set; }

    public DragDropEffects SupportedEffects { get; } = DragDropEffects.Move;

    #endregion IDragSourceAdvisor Property

    /// <summary>
    /// IDragSourceAdvisor Methods
    /// </summary>
    #region IDragSourceAdvisor Methods
    public DataObject GetDataObject(UIElement element)
    {
        var frameworkElement = element as FrameworkElement;

        // The key string must match the one EqualizerFilterDropAdvisor passes to GetData, or the
        // drop side finds no element.
        if (frameworkElement != null && element.IsEnabled && frameworkElement.DataContext is DualRaisedCosineShelfType)
        {
            return new DataObject("FrameworkElement", frameworkElement);
        }

        // A null result means the element failed the enabled or DataContext test, so no data is
        // produced.
        return null;
    }

    /// <summary>
    /// No clean-up runs after the drag, whatever effect was chosen.
    /// </summary>
    public void FinishDrag(UIElement element, DragDropEffects effects)
    {
    }

    public bool IsDraggable(UIElement element)
    {
        var frameworkElement = element as FrameworkElement;
        return (frameworkElement != null && frameworkElement.IsEnabled) && frameworkElement.DataContext is DualRaisedCosineShelfType;
    }

    #endregion IDragSourceAdvisor Methods
    #endregion IDragSourceAdvisor Interface

    #region Constructs

    public EqualizerFilterDragAdvisor(UIElement container)
    {
        m_Container = container;
    }

    public UIElement GetTopContainer()
    {
        return m_Container;
    }

    #endregion Constructs
}
