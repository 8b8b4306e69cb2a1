/*
 * Supports reordering InputItem objects by drag and drop. It accepts only data holding an
 * InputItem under the "InputItem" key, which InputItemDragSourceAdvisor writes, and marks the
 * hovered item as approached from the left or from the right. Both marks are cleared on leave and
 * on drop. A drop hands the dragged item and the target item to the dragged item's Parent through
 * SwitchItems. One shared instance is reached through Instance.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using Armonia.Workspace.ViewModels;
using Armonia.Workspace.ViewModels.RubberBand.Config.InputSub;
using Caliburn.Micro;
using DalroVio.Controls.DragDrop;
using DalroVio.Windows;

namespace Armonia.Workspace.Views.DragDrop
{
    public class ConfigInputRbDropTargetAdvisor : IDropTargetAdvisor
    {
        private static ConfigInputRbDropTargetAdvisor m_instance;

        private ConfigInputRbDropTargetAdvisor()
        {
            // Empty
        }

        public bool ApplyMouseOffset => false;

        public bool ClipVisualFeedbackToBounds => false;

        public static ConfigInputRbDropTargetAdvisor Instance
        {
            get
            {
                // Created on first access and reused afterwards.
                return m_instance ?? (m_instance = new ConfigInputRbDropTargetAdvisor());
            }
        }

        public bool IsValidDataObject(IDataObject obj)
        {
            var item = obj.GetData("InputItem");
            // Any other payload is rejected, and so is a null result from GetData.
            return item is InputItem;
        }

        public void OnDragOver(UIElement dropTarget, DragEventArgs e)
        {
            // Empty
        }

        public void OnDragEnter(UIElement dropTarget, DragEventArgs e)
        {
            var element = e.OriginalSource as FrameworkElement;
            if (element == null)
                return;

            var tagetItem = element.DataContext as InputItem;
            if (tagetItem == null)
                return; // end of method

            var sourceItem = e.Data.GetData("InputItem") as InputItem;
            if (sourceItem == null)
                return; // end of method

            // Example: dragging the item at Index 2 over the one at Index 5 sets
            // IsDraggingOverFromLeft, since 5 > 2. Over Index 1 it sets IsDraggingOverFromRight
            // instead. With equal indexes, as when an item is over itself, neither flag changes.
            var sourceIndex = sourceItem.Index;
            var targetIndex = tagetItem.Index;
            if (targetIndex != sourceIndex)
            {
                if (targetIndex > sourceIndex)
                {
                    tagetItem.IsDraggingOverFromLeft = true;
                    tagetItem.IsDraggingOverFromRight = false;
                }
                else
                {
                    tagetItem.IsDraggingOverFromLeft = false;
                    tagetItem.IsDraggingOverFromRight = true;
                }
            }
        }

        public void OnDragLeave(UIElement dropTarget, DragEventArgs e)
        {
            var element = e.OriginalSource as FrameworkElement;
            if (element == null)
                return; // end of method

            var tagetItem = element.DataContext as InputItem;
            if (tagetItem == null)
                return; // end of method

            // Clears both flags so the hover marker goes away once the pointer leaves the item.
            tagetItem.IsDraggingOverFromLeft = false;
            tagetItem.IsDraggingOverFromRight = false;
        }

        public void OnDropCompleted(IDataObject obj, UIElement dropTarget, Point point)
        {
            // No drag event args are passed here, so the item under the drop is found by
            // hit-testing the point within dropTarget.
            var element = dropTarget.InputHitTest(point) as FrameworkElement;
            if (element == null)
                return;

            var tagetItem = element.DataContext as InputItem;
            if (tagetItem == null)
                return;

            // The flags are reset before the payload is checked, so the marker is removed even
            // when the drop carries no InputItem.
            tagetItem.IsDraggingOverFromLeft = false;
            tagetItem.IsDraggingOverFromRight = false;

            var sourceItem = obj.GetData("InputItem") as InputItem;
            if (sourceItem == null)
                return; // end of method

            sourceItem.Parent.SwitchItems(sourceItem, tagetItem);
        }

        public UIElement GetVisualFeedback(IDataObject obj)
        {
            return null;
        }

        public UIElement GetTopContainer()
        {
            var view = WorkspaceHelper.WorkspaceViewModel.GetView(null) as UIElement;
            // Returns the AdornerDecorator itself, while EntitiesDropTargetAdvisor returns its
            // Child.
            return VisualTreeHelper.FindChild<AdornerDecorator>(view);
        }

        public DragDropEffects GetCurrentEffects(UIElement dropTarget, DragEventArgs e)
        {
            // Always Move, the only effect InputItemDragSourceAdvisor supports.
            return DragDropEffects.Move;
        }
    }
}
