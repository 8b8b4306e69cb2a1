using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace DalroVio.Controls.DragDrop
{
    /// <summary>
    /// Abstract base class that provides all of the required
    /// operations that need to be performed when an item is
    /// being dropped onto a container.
    /// </summary>
    /// <typeparam name="T">The type of the data being dragged.</typeparam>
    public abstract class GenericDropAdvisor<T> : IDropTargetAdvisor
    {
        /// <summary>
        /// This is protected so that subclasses can use the container in OnDropCompleted, for
        /// example to place the dropped item relative to it.
        /// </summary>
        protected readonly UIElement m_Container;

        /// <summary>
        /// Gets a value that indicates whether the drop adorner will appear
        /// where the mouse was clicked to initiate the drag-and-drop operation.
        /// </summary>
        /// <remarks>
        /// Hardcoded to true.
        /// </remarks>
        public bool ApplyMouseOffset => true;

        /// <summary>
        /// Gets a value that indicates whether the visual feedback is clipped.
        /// </summary>
        /// <remarks>
        /// Hardcoded to false.
        /// </remarks>
        public bool ClipVisualFeedbackToBounds => false;

        /// <summary>
        /// Performs the actions when the drop operation occurs.
        /// </summary>
        /// <param name="obj">The data being dropped.</param>
        /// <param name="dropTarget">The element being dropped on.</param>
        /// <param name="point">The point at which the drop occurred.</param>
        public abstract void OnDropCompleted(IDataObject obj, UIElement dropTarget, Point point);

        /// <summary>
        /// Initializes a new instance of the GenericDropAdvisor class.
        /// </summary>
        /// <param name="container">
        /// The UIElement that holds all of the items onto which
        /// a drop operation can occur.
        /// </param>
        protected GenericDropAdvisor(UIElement container)
        {
            this.m_Container = container;
        }

        /// <summary>
        /// Returns whether the current point of the drag/drop operation is
        /// a valid drop target for the currently dragged object.
        /// </summary>
        /// <param name="obj">The object being dragged.</param>
        /// <returns>True if the current point of the drag/drop operation is a valid drop target for the currently dragged object, false otherwise.</returns>
        public virtual bool IsValidDataObject(IDataObject obj)
        {
            // This reads the key written by GenericDragAdvisor.GetDataObject. Data dragged under
            // any other format gives null here and is rejected.
            var elt = obj.GetData("FrameworkElement") as FrameworkElement;
            return elt is not null && elt.DataContext is not null && elt.DataContext is T;
        }

        /// <summary>
        /// Determine if the data is of the appropriate type and return
        /// Move if it is, None if it is not.
        /// </summary>
        /// <param name="dropTarget">The element being dropped on.</param>
        /// <param name="e">Event arguments.</param>
        /// <returns>A DragDropEffects specifying what type of drop can occur.</returns>
        public virtual DragDropEffects GetCurrentEffects(UIElement dropTarget, DragEventArgs e)
        {
            //IF THE ITEM BEING DRAGGED IS A FRAMEWORKELEMENT AND
            //ITS DATACONTEXT IS OF THE APPROPRIATE TYPE
            if (e.Data.GetData("FrameworkElement") is not FrameworkElement elt || elt.DataContext is null || elt.DataContext is not T)
            {
                // None covers a missing element, a null DataContext and a DataContext of the wrong
                // type. This keeps the cursor feedback in step with IsValidDataObject.
                return DragDropEffects.None;
            }

            // Move is the only effect returned here, which matches the Move-only SupportedEffects
            // of GenericDragAdvisor.
            return DragDropEffects.Move;
        }


        /// <summary>
        /// Allows the advisor to take an action while the item being dragged is
        /// hovering over it.
        /// </summary>
        /// <param name="dropTarget">The element being dropped on.</param>
        /// <param name="e">Event arguments.</param>
        public virtual void OnDragOver(UIElement dropTarget, DragEventArgs e)
        {
        }


        /// <summary>
        /// Allows the advisor to take an action when the item we're dragging enters the container.
        /// </summary>
        /// <param name="dropTarget">The element being dropped on.</param>
        /// <param name="e">Event arguments.</param>
        public virtual void OnDragEnter(UIElement dropTarget, DragEventArgs e)
        {
        }


        /// <summary>
        /// Allows the advisor to take an action when the item we're dragging leaves the container.
        /// </summary>
        /// <param name="dropTarget">The element being dropped on.</param>
        /// <param name="e">Event arguments.</param>
        public virtual void OnDragLeave(UIElement dropTarget, DragEventArgs e)
        {
        }


        /// <summary>
        /// Returns an element that provides visual feedback during the drag/drop operation.
        /// </summary>
        /// <param name="obj">The item being dragged.</param>
        /// <returns>An element that provides visual feedback, or null is none is needed.</returns>
        public virtual UIElement GetVisualFeedback(IDataObject obj)
        {
            //IF THE OBJECT BEING DROPPED IS A UIELEMENT
            if (obj.GetData("FrameworkElement") is UIElement elt)
            {
                //KEEP TRACK OF THE ELEMENT'S TYPE
                var type = elt.GetType();

                //THE SHAPE THAT IS THE ACTUAL VISUAL FEEDBACK
                var rect = new Rectangle();

                //AND ITS DIMENSIONS ARE THE SAME AS THE ELEMENT'S
                rect.Width = (double)(type.GetProperty("ActualWidth").GetValue(elt, null));
                // The size is read by reflection from the element's runtime type and cast to
                // double. ActualWidth and ActualHeight give the rendered size, so a 120 by 30 item
                // gives a 120 by 30 rectangle.
                rect.Height = (double)(type.GetProperty("ActualHeight").GetValue(elt, null));

                //FILL THE RECTANGLE WITH A VISUAL BRUSH CONTAINING THE ORIGINAL ELEMENT
                rect.Fill = new VisualBrush(elt);

                //LEAVE THE ORIGINAL ELEMENT VISIBLE
                rect.Opacity = .5;

                //AND NOT INTERFERE WITH ANY OF IT'S MOUSE OPERATIONS
                rect.IsHitTestVisible = false;

                // The brush draws the element as it currently looks, so the feedback shows the
                // item's live appearance rather than a snapshot. Hit testing is off so drop and
                // drag-over events still reach the elements underneath.
                return rect;
            }
            // Returning null means no visual feedback is shown during the drag.
            return null;
        }

        /// <summary>
        /// Gets the container of the current drop advisor.
        /// </summary>
        /// <returns>A UIElement that is the container of the current drop advisor.</returns>
        public UIElement GetTopContainer()
        {
            return this.m_Container;
        }
    }
}
