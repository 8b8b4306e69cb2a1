/*
 * Handles a drop on a list of backup source priority blocks by swapping signal sources rather than
 * moving items. The dragged element's view model supplies the dragged block, and the drop X
 * position picks the target slot. The two blocks then exchange their Priority.EditableState.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Controls.DragDrop;

namespace DalroVio.Audio.Controls.DragAndDrop
{
    public class BackupSourceDropAdvisor : GenericDropAdvisor<GenericProcessingBlockViewModel<SourcePriorityBlock>>
    {
        public BackupSourceDropAdvisor(UIElement container) : base(container)
        {
        }

        public override void OnDropCompleted(IDataObject obj, UIElement dropTarget, Point point)
        {
            // Reads the dragged element stored under the "FrameworkElement" key; from here on, any
            // link that is missing ends the drop without doing anything.
            FrameworkElement dragElement = (FrameworkElement)obj.GetData("FrameworkElement");
            
            if (dragElement == null)
                return;

            GenericProcessingBlockViewModel<SourcePriorityBlock> priorityViewModel = dragElement.DataContext as GenericProcessingBlockViewModel<SourcePriorityBlock>;
            
            if (priorityViewModel == null)
                return;

            ItemsControl container = m_Container as ItemsControl;

            if(container == null)
                return;

            // With 4 items across 400 pixels each item is 100 wide, and a drop at X = 260 gives
            // Floor(2.6) = 2.
            double containerItemWidth = container.ActualWidth / container.Items.Count;
            int containerItemIndex = (int)Math.Floor(point.X / containerItemWidth);

            // Clamping sends a drop left of the first item, or past the last one, to the end slot
            // on that side.
            if (containerItemIndex < 0)
            {
                containerItemIndex = 0;
            }

            if (containerItemIndex >= container.Items.Count)
            {
                containerItemIndex = container.Items.Count - 1;
            }

            SourcePriorityBlock dragModel = priorityViewModel.Model;
            IBackupStrategy strategy = dragModel.Parent as IBackupStrategy;

            if(strategy == null)
                return;

            // The slot index is used directly on the strategy's Priority list, so that list must
            // be in the same order as the container's items.
            SourcePriorityBlock dropTargetModel = strategy.Priority[containerItemIndex];

            // Swapping states leaves both blocks in place; dropping a block on its own slot swaps
            // its state with itself and changes nothing.
            ISignalSource tempEditState = dropTargetModel.Priority.EditableState;
            dropTargetModel.Priority.EditableState = dragModel.Priority.EditableState;
            dragModel.Priority.EditableState = tempEditState;
        }
    }
}
