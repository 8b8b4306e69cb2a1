using System.Windows;

namespace DalroVio.Controls.DragDrop
{
    /// <summary>
    /// Abstract base class that provides all of the required
    /// operations that need to be performed when an item is
    /// being dragged from a container.
    /// </summary>
    /// <typeparam name="T">The type of the data being dragged.</typeparam>
    public abstract class GenericDragAdvisor<T> : IDragSourceAdvisor
    {
        /// <summary>
        /// Gets or sets the UI being dragged.
        /// </summary>
        public UIElement SourceUI { get; set; }

        /// <summary>
        /// Returns the effects allowed for the drag and drop operation.
        /// </summary>
        /// <returns></returns>
        public DragDropEffects SupportedEffects => System.Windows.DragDropEffects.Move;

        readonly UIElement m_Container;

        /// <summary>
        /// Initializes a new instance of the GenericDragAdvisor class.
        /// </summary>
        /// <param name="container">
        /// The UIElement that holds all of the items that can be dragged.
        /// </param>
        protected GenericDragAdvisor(UIElement container)
        {
            this.m_Container = container;
        }

        /// <summary>
        /// Returns a DataObject object that encapsulates the data being dragged.
        /// </summary>
        /// <param name="element">The item being dragged.</param>
        /// <returns>A DataObject object that encapsulates the data being dragged.</returns>
        public virtual DataObject GetDataObject(UIElement element)
        {
            //IF THE ITEM BEING DRAGGED IS A FRAMEWORKELEMENT AND
            //ITS DATACONTEXT IS OF THE APPROPRIATE TYPE
            if (element is FrameworkElement elt && elt.DataContext is T)
            {
                // The format key must match the "FrameworkElement" key that GenericDropAdvisor
                // reads. The payload is the dragged element itself, not its DataContext, so drop
                // advisors reach the data through the element.
                return new DataObject("FrameworkElement", elt);
            }
            // Null is returned for anything that is not a FrameworkElement or whose DataContext is
            // not a T.
            return null;
        }

        /// <summary>
        /// Performs any cleanup after the drag drop operation has completed.
        /// </summary>
        /// <param name="element">The item being dragged.</param>
        /// <param name="effects">The value of the DragDropEffects enumeration that specifies the effect of the completed drag-and-drop operation.</param>
        public void FinishDrag(UIElement element, DragDropEffects effects)
        {
        }

        /// <summary>
        /// Returns whether or not the specified element can
        /// be dragged in a drag/drop operation.
        /// </summary>
        /// <param name="element">The element in question.</param>
        /// <returns>True if the item can be dragged, false otherwise.</returns>
        public virtual bool IsDraggable(UIElement element)
        {
            // This uses the same test as GetDataObject, so any item reported as draggable also
            // yields a data object. A null DataContext never matches T.
            return element is FrameworkElement elt && elt.DataContext is not null && elt.DataContext is T;
        }

        /// <summary>
        /// Gets the container of the current drag adviser.
        /// </summary>
        /// <returns>A UIElement that is the container of the current drag adviser.</returns>
        public UIElement GetTopContainer()
        {
            // This returns the container exactly as it was passed to the constructor, including
            // null.
            return this.m_Container;
        }
    }
}
