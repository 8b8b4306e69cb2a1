/*
 * Handles dropping zone tiles onto other zone tiles in a list to reorder them. Only drag data
 * whose "Data" entry is an EntityContext wrapping a zone is accepted. While dragging, OnDragEnter
 * marks the hovered context as approached from above or below by comparing zone indices, and
 * OnDragLeave clears those marks. On drop the marks are cleared, alphabetical zone sorting in the
 * global bar is switched off, and the WorkspaceGlobalBar owning the list swaps the dragged and
 * target contexts.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DalroVio.Audio.Common.Windows;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Controls.DragDrop;
using DalroVio.Entities.Grouping;
using Armonia.UI;
using Caliburn.Micro;
using DalroVio.Audio.Entities;
using Armonia.Workspace.ViewModels.RubberBand;
using DalroVio.Entities.Interfaces;
using DalroVio.Controls.Interfaces;
using DalroVio.Entities;
using DalroVio.Controls;
using DalroVio.Windows;

namespace Armonia.Workspace.ViewModels.DragAndDrop
{
    public class ZoneListDropTargetAdvisor : IDropTargetAdvisor
    {
        public bool ApplyMouseOffset { get { return false; } }

        public bool ClipVisualFeedbackToBounds
        {
            get { return false; }
        }

        public bool IsValidDataObject(IDataObject obj)
        {
            EntityContext data = obj.GetData("Data") as EntityContext;
            if (data == null) return false;
            return data.AsIZone != null;
        }

        static ZoneListDropTargetAdvisor m_instance = null;

        public static ZoneListDropTargetAdvisor Instance
        {
            // One shared instance, created lazily on first access.
            get { return m_instance ?? (m_instance = new ZoneListDropTargetAdvisor()); }
        }
        public void OnDropCompleted(IDataObject obj, UIElement dropTarget, Point point)
        {
            // The target is found by hit-testing the drop point, so the element under the cursor
            // supplies the target context.
            FrameworkElement originalSource = dropTarget.InputHitTest(point) as FrameworkElement;
            if (originalSource == null) return;

            EntityContext overEntityContext = originalSource.DataContext as EntityContext;
            if (overEntityContext == null) return;

            var globalBar = IoC.Get<Workspace>().WorkspaceGlobalBar;
            // Sorting is turned off before the remaining checks, so it stays off even if the drop
            // is abandoned further down.
            globalBar.SortZonesAz = false;

            overEntityContext.IsDraggingOverFromAbove = false;
            overEntityContext.IsDraggingOverFromBelow = false;

            EntityContext entityContext = obj.GetData("Data") as EntityContext; // If the obj is recognized in the IsValidDataObject method, we are sure about type casting.
            if (entityContext == null) return;

            // There are two nested lookups: the first finds the nearest ItemsControl around the
            // hit element, and the second finds the one enclosing that, whose data context must be
            // the WorkspaceGlobalBar.
            var itc = VisualTreeHelper.FindParent<ItemsControl>(
                VisualTreeHelper.FindParent<ItemsControl>(originalSource)
                );

            if (itc == null) return;

            var lstt = (itc as FrameworkElement)?.DataContext as WorkspaceGlobalBar;
            if (lstt == null) return;

            lstt.SwitchZones(entityContext, overEntityContext);
        }

        public UIElement GetVisualFeedback(IDataObject obj)
        {
            return null;
        }

        public UIElement GetTopContainer()
        {
            // The drag adorner layer is the first AdornerDecorator inside the main system pane's
            // view; this returns null if that view is not available.
            var adorner = (IoC.Get<Armonia.UI.Shell.IShell>().MainSystemPane as IViewAware)?.GetView() as UIElement;
            if (adorner == null) return null;

            return VisualTreeHelper.FindChild<AdornerDecorator>(adorner as DependencyObject);
        }

        public DragDropEffects GetCurrentEffects(UIElement dropTarget, DragEventArgs e)
        {
            return DragDropEffects.Move;
        }

        public void OnDragOver(UIElement dropTarget, DragEventArgs e)
        {

        }

        public void OnDragEnter(UIElement dropTarget, DragEventArgs e)
        {
            FrameworkElement originalSource = e.OriginalSource as FrameworkElement;
            if (originalSource == null) return;

            EntityContext overEntityContext = originalSource.DataContext as EntityContext;
            if (overEntityContext == null) return;

            EntityContext entityContext = e.Data.GetData("Data") as EntityContext; //tile dragged
            if (entityContext == null) return;


            var itc = VisualTreeHelper.FindParent<ItemsControl>(
                VisualTreeHelper.FindParent<ItemsControl>(originalSource)
                );

            if (itc == null) return;

            // Despite the names, overZone belongs to the dragged tile and currZone to the hovered
            // one.
            var overZone = entityContext.AsIZone;
            var currZone = overEntityContext.AsIZone;

            if (overZone == null || currZone == null) return;

            var overZoneIndex = overZone.Index;
            var currZoneIndex = currZone.Index;

            // Equal indices, such as when hovering the dragged tile itself, leave the marks
            // untouched.
            if (currZoneIndex == overZoneIndex) return;

            // Example: hovering zone index 2 with a dragged zone of index 5 gives 2 < 5, so the
            // hovered tile shows the from-above mark; hovering index 7 would show the from-below
            // mark.
            if (currZoneIndex < overZoneIndex)
            {
                overEntityContext.IsDraggingOverFromAbove = true;
                overEntityContext.IsDraggingOverFromBelow = false;
            }
            else
            {
                overEntityContext.IsDraggingOverFromAbove = false;
                overEntityContext.IsDraggingOverFromBelow = true;
            }
        }

        public void OnDragLeave(UIElement dropTarget, DragEventArgs e)
        {
            FrameworkElement originalSource = e.OriginalSource as FrameworkElement;
            if (originalSource == null) return;
            EntityContext overEntityContext = originalSource.DataContext as EntityContext;
            if (overEntityContext == null) return;
            overEntityContext.IsDraggingOverFromAbove = false;
            overEntityContext.IsDraggingOverFromBelow = false;
        }
    }
}
