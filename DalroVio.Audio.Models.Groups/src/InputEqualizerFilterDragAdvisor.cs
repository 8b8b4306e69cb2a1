/*
 * Lets an element be dragged as a copy only when its DataContext is a DualRaisedCosineShelfType.
 * The element itself is packed into a DataObject under the "FrameworkElement" format, which the
 * matching drop advisor reads back. IsDraggable and GetDataObject apply the same test, so a
 * draggable element always yields data and any other element yields null.
 */
using System.Windows;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Controls.DragDrop;

namespace DalroVio.Audio.Models.Groups
{
    public class InputEqualizerFilterDragAdvisor : IDragSourceAdvisor
    {
        private readonly UIElement m_Container;

        #region IDragSourceAdvisor Members

        public UIElement SourceUI { get; set; }

        public DragDropEffects SupportedEffects => DragDropEffects.Copy;

        public InputEqualizerFilterDragAdvisor(UIElement container)
        {
            m_Container = container;
        }

        public DataObject GetDataObject(UIElement element)
        {
            var fe = element as FrameworkElement;
            if (fe != null)
                if (fe.DataContext != null)
                    if (fe.DataContext is DualRaisedCosineShelfType)
                        return new DataObject("FrameworkElement", fe);
            return null;
        }

        /// <summary>
        /// The copy leaves nothing to update or undo once the drag ends, whatever effect was
        /// applied.
        /// </summary>
        public void FinishDrag(UIElement element, DragDropEffects effects)
        {
        }

        public bool IsDraggable(UIElement element)
        {
            var fe = element as FrameworkElement;
            if (fe != null)
                if (fe.DataContext != null)
                    if (fe.DataContext is DualRaisedCosineShelfType)
                        return true;
            return false;
        }

        /// <summary>
        /// Returns the container passed to the constructor unchanged.
        /// </summary>
        public UIElement GetTopContainer()
        {
            return m_Container;
        }

        #endregion
    }
}
