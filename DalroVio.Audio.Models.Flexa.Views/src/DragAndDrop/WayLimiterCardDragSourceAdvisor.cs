/*
 * Drag source for limiter cards in the way limiters view. It starts a move drag carrying the
 * card's IDraggableLimiterCard under "Data" and a half-transparent snapshot of the card as visual
 * feedback. When it is found, the owning WayLimitersViewModel is also stored under "MainVm", which
 * WayLimiterCardDropTargetAdvisor needs before it performs the move. The container for the drag
 * preview is the AdornerDecorator in the view of the shell's main system pane.
 */
namespace DalroVio.Audio.Models.Flexa.Views.DragAndDrop;

using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Caliburn.Micro;
using DalroVio.Controls.Extensions;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Controls.DragDrop;
using DalroVio.Windows;
using  Armonia.UI.Shell;

public class WayLimiterCardDragSourceAdvisor : IDragSourceAdvisor
{
	public const string PREVIEW_ELEMENT_KEY = "WayLimiterCardDragSourceAdvisor";
    private static WayLimiterCardDragSourceAdvisor m_instance;
    public DragDropEffects  SupportedEffects => DragDropEffects.Move;
    public static WayLimiterCardDragSourceAdvisor Instance => m_instance ??= new WayLimiterCardDragSourceAdvisor();

    private WayLimiterCardDragSourceAdvisor()
    {
    }

    public DataObject GetDataObject(UIElement dragSource)
	{
        if (!(dragSource is FrameworkElement card) || !(card.DataContext is WayLimitersViewModel.IDraggableLimiterCard limiter))
			return null;

        // The snapshot comes from the element FindParent finds tagged with PREVIEW_ELEMENT_KEY,
        // falling back to the card itself, so a larger enclosing element can serve as the preview.
        var previewElement = card.FindParent<FrameworkElement>(
            predicate: x => 
                DragDropManager.GetDragDropPreviewSourceElementForKey(x) == PREVIEW_ELEMENT_KEY) ?? 
                card;
        var dataObject = new DataObject(
			format: "Data",
			data: limiter);

        var previewImageBrush = previewElement.ToImageBrush();
		previewImageBrush.Stretch = Stretch.Fill;
		// The rectangle copies the preview's current rendered size and its size limits;
		// IsHitTestVisible false keeps it out of hit testing.
		var previewRectangle = new Rectangle
		{
			MinWidth = previewElement.MinWidth,
			MinHeight = previewElement.MinHeight,
			Width = previewElement.ActualWidth,
			Height = previewElement.ActualHeight,
			MaxHeight = previewElement.MaxHeight,
			MaxWidth = previewElement.MaxWidth,
			Fill = previewImageBrush,
            Opacity = 0.5,
            IsHitTestVisible = false,
		};

		dataObject.SetData("VisualFeedback", previewRectangle);

        // Needed to update the parent preview flags after the drop has been completed
        var mainView = card.FindParent<WayLimitersView>();
		if (mainView != null)
		{
			if (mainView.DataContext is WayLimitersViewModel vm)
			{
				dataObject.SetData("MainVm", vm);
			}
		}

		return dataObject;
	}

    public void FinishDrag(UIElement dragSource, DragDropEffects effects)
    {
        // Clears any cursor override once the drag ends, whatever the resulting effect.
        Mouse.OverrideCursor = null;
    }

    public bool IsDraggable(UIElement dragSource)
	{
        return dragSource is FrameworkElement card && card.DataContext is WayLimitersViewModel.IDraggableLimiterCard;
	}

	public UIElement GetTopContainer()
	{
		if (IoC.Get<IShell>().MainSystemPane is not IViewAware viewAware)
			return null;

		if (viewAware.GetView(context: null) is UIElement gradientWrapper)
			return gradientWrapper.FindChild<AdornerDecorator>();

		return null;
	}
}
