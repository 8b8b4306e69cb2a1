using Armonia.Workspace.ViewModels;
using DalroVio.Audio.Windows.Extensions;
using DalroVio.Audio.Windows.Rooms;
using DalroVio.Controls.DragDrop;
using DalroVio.Extensions;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Documents;

namespace Armonia.Workspace.Views.DragDrop
{
    /// <summary>
    /// Drop-target behaviour for the rooms tree: decides which room items can take a dragged room
    /// and applies the reorder or re-parenting when the drop completes.
    /// </summary>
    public class RoomsItemsControlDropTargetAdvisor : IDropTargetAdvisor
    {
        #region Implementation of IDropTargetAdvisor

        #region Properties

        /// <summary>
        /// Indicates that the drag visual feedback should match the position of the mouse, 
        /// or the position of the mouse when the drag operation started.
        /// </summary>
        public bool ApplyMouseOffset { get { return false; } }

        /// <summary>
        /// Indicates whether the visual feedback should always be clipped to the bounds of the drop target.
        /// </summary>
        public bool ClipVisualFeedbackToBounds { get { return false; } }

        #endregion

        #region Methods

        /// <summary>
        /// Called when the IDropTarget is to evaluate validness of a drop.
        /// </summary>
        /// <param name="obj">Data associated with the item being dragged.</param>
        /// <returns>Indicates whether the item can be dropped onto the 
        /// IDropTarget.</returns>
        public bool IsValidDataObject(IDataObject obj)
        {
            // Only a BaseRoom stored under "SelectedItem" counts as droppable data; anything else,
            // including a missing entry, is rejected.
            var data = obj.GetData("SelectedItem");
            return data is BaseRoom;
        }

        /// <summary>
        /// Called when a drag cursor is moved over a IDropTarget.
        /// </summary>
        /// <param name="dropTarget">IDropTarget being dragged over.</param>
        /// <param name="e">Event args.</param>
        public void OnDragOver(UIElement dropTarget, DragEventArgs e)
        {
        }

        /// <summary>
        /// Called when a drag cursor enters a IDropTarget's bounds.
        /// </summary>
        /// <param name="dropTarget">IDropTarget for which a drag has entered 
        /// bounds.</param>
        /// <param name="e">Event args.</param>
        public void OnDragEnter(UIElement dropTarget, DragEventArgs e)
        {
            if (e.OriginalSource is not FrameworkElement frameworkElement) return;

            // Any previously accepted target is replaced, so a drop on a rejected item does nothing.
            e.Data.SetData("TargetItem", string.Empty);

            // The highlight is skipped when the target is the dragged item itself, a descendant of
            // it, its direct parent, or a RoomsManager while a plain Room is dragged.
            if (!((frameworkElement.DataContext is not BaseRoom targetItem) ||
                  (e.Data.GetData("SelectedItem") is not BaseRoom sourceItem) ||
                  (targetItem == sourceItem) ||
                  targetItem.FindUp(room => room == sourceItem) != null ||
                  ((sourceItem is Room && targetItem is RoomsManager) ||
                   targetItem.Parent == sourceItem)))
            {

                // The accepted target is stored on the data object because OnDropCompleted only
                // receives the data object, not the element under the cursor.
                e.Data.SetData("TargetItem", targetItem);

                var sourceIndex = sourceItem.Index;
                var targetIndex = targetItem.Index;

                // Siblings with different indexes show an insertion line on the side facing the
                // source: above when the target sits earlier in the list, below otherwise.
                if (sourceItem.Parent == targetItem.Parent && targetIndex != sourceIndex)
                {
                    if (targetIndex < sourceIndex)
                    {
                        targetItem.IsDraggingOverFromAbove = true;
                        targetItem.IsDraggingOverFromBelow = false;
                    }
                    else
                    {
                        targetItem.IsDraggingOverFromAbove = false;
                        targetItem.IsDraggingOverFromBelow = true;
                    }
                }
                else if (sourceItem.Parent != targetItem.Parent && sourceItem.Parent != targetItem)
                {
                    targetItem.IsDraggingOverFromAbove = false;
                    targetItem.IsDraggingOverFromBelow = true;
                }

                // An expanded container that can take the source lights both edges, meaning "drop
                // inside". It cannot take the source when the source is a container that holds it
                // or is already its parent.
                if (targetItem is RoomContainer targetContainer && targetContainer.IsChecked)
                {
                    if (sourceItem is RoomContainer sourceItemAsContainer &&
                        sourceItemAsContainer.GetDeepEnumerable().OfType<RoomContainer>()
                            .Contains(targetContainer) || sourceItem.Parent == targetContainer)
                    { }
                    else
                    {
                        targetItem.IsDraggingOverFromAbove = true;
                        targetItem.IsDraggingOverFromBelow = true;
                    }
                }
                else if (targetItem is RoomsManager)
                {
                    // Dropping on the RoomsManager nests at top level, so it is highlighted only
                    // when the source is not already a direct child of it.
                    if (targetItem != sourceItem.Parent)
                    {
                        targetItem.IsDraggingOverFromAbove = true;
                        targetItem.IsDraggingOverFromBelow = true;
                    }
                }
            }
        }

        /// <summary>
        /// Called when a drag cursor leaves a IDropTarget's bounds.
        /// </summary>
        /// <param name="dropTarget">IDropTarget for which a drag has left bounds.</param>
        /// <param name="e">Event args.</param>
        public void OnDragLeave(UIElement dropTarget, DragEventArgs e)
        {
            // Leaving an item clears both flags so no insertion marker stays behind after the
            // cursor moves on.
            if (e.OriginalSource is not FrameworkElement frameworkElement) return;

            if (frameworkElement.DataContext is not BaseRoom targetItem) return;
            targetItem.IsDraggingOverFromAbove = false;
            targetItem.IsDraggingOverFromBelow = false;

        }

        /// <summary>
        /// Called when the IDropTarget is being dragged over, in order to set the 
        /// drag cursor.
        /// </summary>
        /// <param name="dropTarget">IDropTarget being dragged over.</param>
        /// <param name="e">Event args.</param>
        /// <returns>The desired drag cursor.</returns>
        public DragDropEffects GetCurrentEffects(UIElement dropTarget, DragEventArgs e)
        {
            return DragDropEffects.Move;
        }

        /// <summary>
        /// Called when a drop has been completed.
        /// </summary>
        /// <param name="obj">The data associated with the drop operation.</param>
        /// <param name="dropTarget">IDropTarget that the drop was completed onto.</param>
        /// <param name="point">Drop location.</param>
        public void OnDropCompleted(IDataObject obj, UIElement dropTarget, System.Windows.Point point)
        {
            // Repeats the enter-time guard, since the stored TargetItem may be stale or absent
            // when the drop completes.
            if (obj.GetData("SelectedItem") is not BaseRoom sourceItem || obj.GetData("TargetItem") is not BaseRoom targetItem ||
                (sourceItem is Room && targetItem is RoomsManager))
                return;

            // Walks to the tree root; sourceItem.Parent must be non-null here, otherwise
            // Parent.Parent throws.
            var parent = sourceItem.Parent;
            while (parent.Parent != null)
                parent = parent.Parent;

            // A manual drop imposes a custom order, so alphabetical sorting is switched off to
            // keep it from being undone.
            if (parent is RoomsManager rm)
                rm.SortAz = false;

            targetItem.IsDraggingOverFromAbove = false;
            targetItem.IsDraggingOverFromBelow = false;

            // Siblings, with the target not an expanded container, just swap indexes: source at 2
            // and target at 5 become 5 and 2.
            if (targetItem.Parent == sourceItem.Parent &&
                (targetItem is not RoomContainer rc ||
                 !rc.IsChecked))
            {
                var sourceIndex = sourceItem.Index;
                var targetIndex = targetItem.Index;

                sourceItem.Index = targetIndex;
                targetItem.Index = sourceIndex;
            }
            else if (targetItem is RoomContainer targetRoomContainer && sourceItem.Parent != targetRoomContainer)
            {
                // A container dropped into one of its own descendant containers would form a
                // cycle, so the drop is ignored.
                if (sourceItem is RoomContainer sourceAsContainer &&
                    sourceAsContainer.GetDeepEnumerable().OfType<RoomContainer>()
                        .Contains(targetRoomContainer))
                {
                    return;
                }
                sourceItem.Parent.MoveItem(sourceItem, targetRoomContainer);
            }
            else if (targetItem is Room && targetItem.Parent != sourceItem)
            {
                sourceItem.Parent.MoveItem(sourceItem, targetItem.Parent);

                // Places the source straight after the target room. Later siblings are then
                // shifted up one so none shares the new index: target at 3 puts source at 4, and a
                // sibling at 4 moves to 5.
                sourceItem.Index = targetItem.Index + 1;

                foreach (var item in targetItem.Parent.GetItems().OfType<BaseRoom>())
                {
                    if (item != sourceItem && item.Index > targetItem.Index)
                        ++item.Index;
                }
            }
            else if (targetItem is RoomsManager && sourceItem is RoomContainer &&
                     sourceItem.Parent != targetItem)
            {
                sourceItem.Parent.MoveItem(sourceItem, targetItem);
            }
        }

        /// <summary>
        /// Gets the visual to use as drag feedback.
        /// </summary>
        /// <param name="obj">Data object containing drag data.</param>
        /// <returns>The visual to use as drag feedback.</returns>
        public UIElement GetVisualFeedback(IDataObject obj) => null;

        /// <summary>
        /// Gets the top container.
        /// </summary>
        /// <returns>The top container, if any.</returns>
        public UIElement GetTopContainer()
        {
            // Drag feedback is hosted in the first AdornerDecorator found in the workspace view
            // resolved from the IoC container.
            return
                DalroVio.Windows.VisualTreeHelper.FindChild<AdornerDecorator>(
                    (UIElement)Caliburn.Micro.IoC.Get<Armonia.Workspace.ViewModels.Workspace>().GetView(null), null, -1);
        }

        #endregion

        #endregion
    }
}
