/*
 * Drop target for limiter cards that shows where a dragged card would land and performs the move.
 * Enter, leave and drop each resolve the card under the mouse through tryGetDragTarget and set or
 * clear its IsDraggingOverFromAbove and IsDraggingOverFromBelow flags. The reordering itself is
 * done by the WayLimitersViewModel that the drag source stored under "MainVm", which is asked
 * CanMove on enter and Move on drop. The container lookup and the Move effect match
 * WayLimiterCardDragSourceAdvisor.
 */
using System.Windows;
using System.Windows.Documents;
using Caliburn.Micro;

using Armonia.UI.Shell;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Controls.DragDrop;
using DalroVio.Windows;

namespace DalroVio.Audio.Models.Flexa.Views.DragAndDrop;

public class WayLimiterCardDropTargetAdvisor : IDropTargetAdvisor
{
    private static WayLimiterCardDropTargetAdvisor m_instance;
    public static WayLimiterCardDropTargetAdvisor Instance => m_instance ??= new WayLimiterCardDropTargetAdvisor();

    private WayLimiterCardDropTargetAdvisor()
    {
    }

    #region IDropTargetAdvisor Members

    public bool ApplyMouseOffset => true;

    public bool ClipVisualFeedbackToBounds => false;

    /// <summary>
    /// Resolves the card bound to the hit source, trying the element's own DataContext, then a text
    /// Inline's, then the first parent found with a card DataContext. A FrameworkElement without a
    /// card DataContext falls through to the parent search, since it is also a DependencyObject.
    /// Returns false with a null target when nothing matches.
    /// </summary>
    private bool tryGetDragTarget(object originalSource, out WayLimitersViewModel.IDraggableLimiterCard target)
    {
        if (originalSource is FrameworkElement fromElement && fromElement.DataContext is WayLimitersViewModel.IDraggableLimiterCard elementCard)
        {
            target = elementCard;
        }
        else if (originalSource is Inline fromInline && fromInline.DataContext is WayLimitersViewModel.IDraggableLimiterCard inlineCard)
        {
            target = inlineCard;
        }
        else if (originalSource is DependencyObject fromDependency)
        {
            // clicked element dataContext
            var targetCard = fromDependency.FindParent<FrameworkElement>(predicate: x => x.DataContext is WayLimitersViewModel.IDraggableLimiterCard);
            if (targetCard == null)
            {
                target = null;
                return false;
            }

            target = (WayLimitersViewModel.IDraggableLimiterCard) targetCard.DataContext;
        }
        else
        {
            target = null;
            return false;
        }
        
        return true;

    }

    public bool IsValidDataObject(IDataObject obj)
    {
        return obj.GetData("Data") is WayLimitersViewModel.IDraggableLimiterCard;
    }

    public void OnDropCompleted(IDataObject obj, UIElement dropTarget, Point point)
    {
        // Hit-tests the drop point so the card actually under the mouse is resolved, not the
        // element this advisor is attached to.
        var originalSource = dropTarget.InputHitTest(point); 
        if (!tryGetDragTarget(originalSource, out var target))
            return;
        // The hover flags are cleared before the data checks, so the indicator goes away even when
        // the drop is then ignored.
        target.IsDraggingOverFromAbove = false;
        target.IsDraggingOverFromBelow = false;

        var sourceLimiterCard = obj.GetData("Data") as WayLimitersViewModel.IDraggableLimiterCard;

        if (sourceLimiterCard == null)
            return;
        var limiterViewModel = obj.GetData("MainVm") as WayLimitersViewModel;
        if (limiterViewModel == null)
            return;

        limiterViewModel.Move(sourceLimiterCard, target);
    }
	

    public UIElement GetVisualFeedback(IDataObject obj)
    {
        return null;
	}

    public UIElement GetTopContainer()
    {
        if (IoC.Get<IShell>().MainSystemPane is not IViewAware viewAware)
            return null;

        if (viewAware.GetView(context: null) is UIElement gradientWrapper)
            return gradientWrapper.FindChild<AdornerDecorator>();

        return null;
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
        var originalSource = e.OriginalSource;
        if (!tryGetDragTarget(originalSource, out var target))
            return;

        var sourceLimiterCard = e.Data.GetData("Data") as WayLimitersViewModel.IDraggableLimiterCard;

        if (sourceLimiterCard == null)
            return;
        var limiterViewModel = e.Data.GetData("MainVm") as WayLimitersViewModel;
        if (limiterViewModel == null)
            return;


        // The flags mark the side the card arrives from by comparing positions: source index 2
        // onto target 5 sets FromAbove, and 5 onto 2 sets FromBelow. Equal indices, or a move
        // CanMove rejects, clear both.
        if (limiterViewModel.CanMove(sourceLimiterCard, target))
        {
            var sourceIndex = sourceLimiterCard.PositionIndex;
            var destinationIndex = target.PositionIndex;
			
            if (destinationIndex == sourceIndex)
            {
                target.IsDraggingOverFromAbove = false;
                target.IsDraggingOverFromBelow = false;
            }
            else if (destinationIndex > sourceIndex)
            {
                target.IsDraggingOverFromAbove = true;
                target.IsDraggingOverFromBelow = false;
            }
            else
            {
                target.IsDraggingOverFromAbove = false;
                target.IsDraggingOverFromBelow = true;
            }
        }
        else
        {
            target.IsDraggingOverFromAbove = false;
            target.IsDraggingOverFromBelow = false;
        }
    }

    public void OnDragLeave(UIElement dropTarget, DragEventArgs e)
    {
        var originalSource = e.OriginalSource;
        if (!tryGetDragTarget(originalSource, out var target))
            return;
		
        // Leaving a card clears both flags so no stale indicator remains on it.
        target.IsDraggingOverFromAbove = false;
        target.IsDraggingOverFromBelow = false;
    }

    #endregion
}
