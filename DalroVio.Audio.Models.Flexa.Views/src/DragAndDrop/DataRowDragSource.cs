/*
 * Drag source that starts a link drag carrying the DataRowView behind the dragged element, with an
 * empty visual feedback; WayConfigDropTarget reads the same "DataRowView" key on drop.
 */
namespace DalroVio.Audio.Models.Flexa.Views.DragAndDrop;

using System.Data;
using System.Linq;
using System.Windows;

using DalroVio.Audio.Entities;
using DalroVio.Controls.DragDrop;
using DalroVio.Windows;

public class DataRowDragSource : IDragSourceAdvisor
{
	public DragDropEffects  SupportedEffects => DragDropEffects.Link;

	public const string DATA_ROW_VIEW = "DataRowView";

    private static DataRowDragSource m_istance;
    public static DataRowDragSource Istance => m_istance ??= new DataRowDragSource();

    public DataObject GetDataObject(UIElement dragSource)
	{
		// Walks up from the pressed element to the first FrameworkElement bound to a DataRowView;
		// when none exists the drag gets no data object.
		var parentElement = dragSource.FindUp<FrameworkElement>(x => x.DataContext is DataRowView).FirstOrDefault();
		if (parentElement == null)
		{
			return null;
		}
		var dataObject = new DataObject();
		dataObject.SetData("VisualFeedback", DragDropManager.EmptyVisualFeedback);
		dataObject.SetData(DATA_ROW_VIEW, ( DataRowView )parentElement.DataContext);

		return dataObject;
	}
	public void FinishDrag(UIElement dragSource, DragDropEffects effects)
	{
	}
	public bool IsDraggable(UIElement dragSource)
	{
		return true;
	}
	public UIElement GetTopContainer()
	{
		return null;
	}
}
