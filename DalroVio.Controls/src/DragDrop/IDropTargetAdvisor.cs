using System.Windows;

namespace DalroVio.Controls.DragDrop
{
    /// <summary>
    /// Target side of a drag and drop: accepts or refuses data, gives the feedback and completes the drop.
    /// </summary>
    public interface IDropTargetAdvisor
    {
        /// <summary>
        /// True when the feedback keeps the offset between the mouse and the dragged element.
        /// </summary>
        bool ApplyMouseOffset { get; }

        /// <summary>
        /// True when the feedback is kept inside the bounds of the top container.
        /// </summary>
        bool ClipVisualFeedbackToBounds { get; }

        bool IsValidDataObject(IDataObject obj);

        DragDropEffects GetCurrentEffects(UIElement dropTarget, DragEventArgs e);

        void OnDragEnter(UIElement dropTarget, DragEventArgs e);

        void OnDragOver(UIElement dropTarget, DragEventArgs e);

        void OnDragLeave(UIElement dropTarget, DragEventArgs e);

        void OnDropCompleted(IDataObject obj, UIElement dropTarget, Point point);

        /// <summary>
        /// The element drawn under the mouse while the data is dragged.
        /// </summary>
        UIElement GetVisualFeedback(IDataObject obj);

        UIElement GetTopContainer();
    }
}
