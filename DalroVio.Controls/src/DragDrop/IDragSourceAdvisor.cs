using System.Windows;

namespace DalroVio.Controls.DragDrop
{
    /// <summary>
    /// Source side of a drag and drop: tells which elements can be dragged and what data they carry.
    /// </summary>
    public interface IDragSourceAdvisor
    {
        /// <summary>
        /// Effects the source allows for its data.
        /// </summary>
        DragDropEffects SupportedEffects { get; }

        /// <summary>
        /// The data dragged from <paramref name="element"/>; null when there is nothing to drag.
        /// </summary>
        DataObject GetDataObject(UIElement element);

        /// <summary>
        /// Called once the drop is done, with the effect the target applied.
        /// </summary>
        void FinishDrag(UIElement element, DragDropEffects effects);

        /// <summary>
        /// True when a drag may start from <paramref name="element"/>.
        /// </summary>
        bool IsDraggable(UIElement element);

        /// <summary>
        /// The element the drag feedback is drawn over.
        /// </summary>
        UIElement GetTopContainer();
    }
}
