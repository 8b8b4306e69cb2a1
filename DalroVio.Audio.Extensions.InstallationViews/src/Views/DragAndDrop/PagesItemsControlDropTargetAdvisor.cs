/*
 * Drop-target logic for rearranging ICanBeInFolder items such as pages, folders and navigators.
 * The drag data carries the dragged item under "SelectedItem". OnDragEnter stores the hovered item
 * under "TargetItem" and sets its IsDraggingOverFromAbove/Below flags, and OnDragLeave clears
 * those flags. OnDropCompleted reads both entries, so it depends on OnDragEnter having run first.
 * It then swaps sibling indices, moves the item into a folder, inserts it after a page, or moves a
 * folder beside a navigator.
 */
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.InstallationViews.Extensions;
using DalroVio.Audio.Extensions.InstallationViews.Interfaces;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls;
using DalroVio.Controls.DragDrop;
using DalroVio.Windows;

namespace DalroVio.Audio.Extensions.InstallationViews.Views.DragAndDrop
{
    public class PagesItemsControlDropTargetAdvisor : IDropTargetAdvisor
    {
        #region IDropTargetAdvisor
        
        public bool ApplyMouseOffset => false;
        
        public bool ClipVisualFeedbackToBounds => false;
        
        /// <summary>
        /// Only drags whose "SelectedItem" entry implements ICanBeInFolder are accepted.
        /// </summary>
        public bool IsValidDataObject(IDataObject obj) => obj.GetData("SelectedItem") is ICanBeInFolder;

        public void OnDragOver(UIElement dropTarget, DragEventArgs e)
        {
        }
        
        public void OnDragEnter(UIElement dropTarget, DragEventArgs e)
        {
            // Ignores pages dragged onto a navigator and items dragged onto their own children, so
            // no highlight or target is recorded for them, and any earlier target is dropped.
            e.Data.SetData("TargetItem", new object());
            // The last test keeps an item from being dropped onto one of its own direct children.
            if (!(e.OriginalSource is FrameworkElement originalSource) || !(originalSource.DataContext is ICanBeInFolder targetItem) || !(e.Data.GetData("SelectedItem") is ICanBeInFolder selectedItem) || selectedItem is Page && targetItem is PagesNavigator || targetItem.Parent == selectedItem)
                return;
            e.Data.SetData("TargetItem", targetItem);
            uint selectedIndex = selectedItem.Index;
            uint targetIndex = targetItem.Index;
            // For siblings, selected index 3 and target index 1 give targetIndex < selectedIndex,
            // so only the above flag is set; the reverse case sets only the below flag.
            if (selectedItem.Parent == targetItem.Parent && targetIndex != selectedIndex)
            {
                if (targetIndex < selectedIndex)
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
            else if (selectedItem.Parent != targetItem.Parent && selectedItem.Parent != targetItem)
            {
                targetItem.IsDraggingOverFromAbove = false;
                targetItem.IsDraggingOverFromBelow = true;
            }
            // An open (IsChecked) folder gets both flags as a drop-into target. This does not
            // happen if the dragged folder contains it among its nested folders, or if it already
            // holds the dragged item; in those cases the return keeps the flags set above.
            if (targetItem is PagesFolder targetFolder && targetFolder.IsChecked)
            {
                if (selectedItem is PagesFolder selectedFolder && selectedFolder.GetDeepEnumerable().OfType<PagesFolder>().Contains(targetFolder) || selectedItem.Parent == targetFolder)
                    return;
                targetItem.IsDraggingOverFromAbove = true;
                targetItem.IsDraggingOverFromBelow = true;
            }
            else
            {
                // Otherwise, only a navigator that is not already the dragged item's parent gets
                // both flags.
                if (!(targetItem is PagesNavigator) || targetItem == selectedItem.Parent)
                    return;
                targetItem.IsDraggingOverFromAbove = true;
                targetItem.IsDraggingOverFromBelow = true;
            }
        }
        
        public void OnDragLeave(UIElement dropTarget, DragEventArgs e)
        {
            if (!(e.OriginalSource is FrameworkElement originalSource) || !(originalSource.DataContext is ICanBeInFolder dataContext))
                return;
            dataContext.IsDraggingOverFromAbove = false;
            dataContext.IsDraggingOverFromBelow = false;
        }
        
        public DragDropEffects GetCurrentEffects(UIElement dropTarget, DragEventArgs e) => DragDropEffects.Move;

        public void OnDropCompleted(IDataObject obj, UIElement dropTarget, Point point)
        {
            ICanBeInFolder selectedItem = obj.GetData("SelectedItem") as ICanBeInFolder;
            // The placeholder "TargetItem" that OnDragEnter stores for filtered drags fails this
            // cast, so such drops do nothing.
            if (selectedItem == null || !(obj.GetData("TargetItem") is ICanBeInFolder targetItem) || selectedItem is Page && targetItem is PagesNavigator)
                return;
            // Climbs to the top container, which requires selectedItem.Parent to be non-null.
            ICanBeInFolder root = selectedItem.Parent;
            while (root.Parent != null)
                root = root.Parent;
            if (root is PagesNavigator navigator)
                navigator.SortAz = false;
            targetItem.IsDraggingOverFromAbove = false;
            targetItem.IsDraggingOverFromBelow = false;
            // Siblings other than an open folder just swap indices: selected 2 and target 5 become
            // 5 and 2. An open sibling folder falls through to the next branch and receives the
            // item.
            if (targetItem.Parent == selectedItem.Parent)
            {
                if (!(targetItem is PagesFolder targetFolder) || !targetFolder.IsChecked)
                {
                    uint selectedIndex = selectedItem.Index;
                    uint targetIndex = targetItem.Index;
                    selectedItem.Index = targetIndex;
                    targetItem.Index = selectedIndex;
                    return;
                }
            }
            // A folder is never moved into one of its own nested folders; any other item leaves
            // its old folder and joins the target folder.
            if (targetItem is PagesFolder newParent && selectedItem.Parent != newParent && selectedItem.Parent is PagesFolder oldParent)
            {
                if (selectedItem is PagesFolder selectedFolder && selectedFolder.GetDeepEnumerable().OfType<PagesFolder>().Contains(newParent))
                    return;
                oldParent.RemoveItem(selectedItem);
                newParent.AddItem(selectedItem);
                return;
            }
            // Dropping on a page in another folder inserts the item after that page. For example,
            // target index 2 gives the item index 3, and siblings at 3 and 4 shift to 4 and 5.
            if (targetItem is Page && targetItem.Parent != selectedItem && targetItem.Parent is PagesFolder targetParent && selectedItem.Parent is PagesFolder selectedParent)
            {
                selectedParent.RemoveItem(selectedItem);
                targetParent.AddItem(selectedItem);
                selectedItem.Index = targetItem.Index + 1U;
                foreach (ICanBeInFolder item in targetParent.Items)
                {
                    if (item != selectedItem && item.Index > targetItem.Index)
                        ++item.Index;
                }
                return;
            }
            // A folder dropped on a navigator joins the navigator's parent folder.
            if (targetItem is PagesNavigator && selectedItem is PagesFolder && selectedItem.Parent != targetItem && targetItem.Parent is PagesFolder navigatorParent && selectedItem.Parent is PagesFolder currentParent)
            {
                currentParent.RemoveItem(selectedItem);
                navigatorParent.AddItem(selectedItem);
            }
        }

        public UIElement GetVisualFeedback(IDataObject obj) => null;

        /// <summary>
        /// Resolves the InstallationViews view model from the IoC container and returns the
        /// AdornerDecorator found in its view.
        /// </summary>
        public UIElement GetTopContainer() => DalroVio.Windows.VisualTreeHelper.FindChild<AdornerDecorator>((DependencyObject)Caliburn.Micro.IoC.Get<ViewModels.InstallationViews>().GetView(), null, -1);
        #endregion
    }
}
