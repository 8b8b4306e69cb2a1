/*
 * Acts as the drag source for equalizer filter types. An element can be dragged only when its
 * DataContext is a DualRaisedCosineShelfType, and the payload is the element itself under the
 * "FrameworkElement" format, which the drop advisor reads. Only copy is offered, and the container
 * passed at construction serves as the top container.
 */
using System.Windows;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Controls.DragDrop;

namespace DalroVio.Audio.Models.KSeries.KDSPSeries
{
    public class InputEqualizerFilterDragAdvisor : IDragSourceAdvisor
    {
        private readonly UIElement  m_Container;

        #region IDragSourceAdvisor Members

        public UIElement SourceUI { get; set; }

        public DragDropEffects SupportedEffects
        {
            get { return DragDropEffects.Copy; }
        }

        #endregion

        public InputEqualizerFilterDragAdvisor(UIElement container)
        {
            m_Container = container;
        }

        #region IDragSourceAdvisor Members

        /// <summary>
        /// Returns null for elements that do not carry a shelf type, matching IsDraggable.
        /// </summary>
        public DataObject GetDataObject(UIElement element)
        {
            var fe = element as FrameworkElement;
            if (fe != null && fe.DataContext != null &&
                fe.DataContext is DualRaisedCosineShelfType)
            {
                return new DataObject("FrameworkElement", fe);
            }

            return null;
        }

        /// <summary>
        /// Nothing to undo after a drag, because a copy leaves the source element unchanged.
        /// </summary>
        public void FinishDrag(UIElement element, DragDropEffects effects)
        {
        }

        public bool IsDraggable(UIElement element)
        {
            var fe = element as FrameworkElement;
            return fe != null && fe.DataContext != null &&
                fe.DataContext is DualRaisedCosineShelfType;
        }

        public UIElement GetTopContainer()
        {
            return m_Container;
        }

        #endregion
    }
}
