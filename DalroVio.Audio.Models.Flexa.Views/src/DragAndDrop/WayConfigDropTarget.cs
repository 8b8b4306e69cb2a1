/*
 * Drop target that links a dragged DataRowView to the way configuration under the mouse. On drop
 * it needs the target's DataContext to be a BaseInternalRoutingViewModel. It then hit-tests the
 * drop point for an element bound to an InternalWayConfiguration and passes both to the view
 * model's SnapLoad. Drag enter, over and leave do nothing, and the effect is always Link, matching
 * DataRowDragSource.
 */
using System;
using System.Data;
using System.Windows;

using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Audio.Models.Flexa.ViewModels.InternalRoutingModels;
using DalroVio.Controls.DragDrop;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Windows;

namespace DalroVio.Audio.Models.Flexa.Views.DragAndDrop;

public class WayConfigDropTarget : IDropTargetAdvisor
{
    private static WayConfigDropTarget m_istance;
    public static WayConfigDropTarget Istance => m_istance ??= new WayConfigDropTarget();

    #region IDropTargetAdvisor Members

    public bool ApplyMouseOffset => false;

    public bool ClipVisualFeedbackToBounds => false;

    public bool IsValidDataObject(IDataObject obj)
    {
        // Accepts only data objects whose "DataRowView" entry is a DataRowView, the key
        // DataRowDragSource writes.
        return obj.GetData("DataRowView") is DataRowView;
    }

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
        // Data recover
        var dataRowView = obj.GetData("DataRowView") as DataRowView;
        if (dataRowView == null)
        {
            return;
        }

        var parentElement = dropTarget as FrameworkElement;
        var viewModel = parentElement?.DataContext as BaseInternalRoutingViewModel;
        if (viewModel == null)
        {
            return;
        }

        // parentElement is reused here for the element actually hit at the point; only that
        // element's own DataContext is checked, not its ancestors'.
        parentElement = dropTarget.HitTest<FrameworkElement>(point)?.VisualHit as FrameworkElement;
        var config = parentElement?.DataContext as InternalWayConfiguration;
        if (config == null)
        {
            return;
        }
        try 
        {
            // Update correlation
            viewModel.SnapLoad(dataRowView, config);
        }
        catch(Exception e)
        {
            // A failing SnapLoad is logged as a warning and the view model refreshes its current
            // configuration, so the exception does not escape the drop.
            LogManager.WriteWarning(e.GetLogMessage());
            viewModel.UpdateCurrentConfiguration();
        }

    }

    public UIElement GetVisualFeedback(IDataObject obj)
    {
        return DragDropManager.EmptyVisualFeedback;
    }

    public UIElement GetTopContainer()
    {
        return null;
    }

    public DragDropEffects GetCurrentEffects(UIElement dropTarget, DragEventArgs e)
    {
        return DragDropEffects.Link;
    }

    #endregion
}
