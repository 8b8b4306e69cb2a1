/*
 * Drop-target advisor that accepts nothing: it rejects every data object, reports no drop effects
 * and ignores drag enter, over, leave and drop. Its only active parts are the top container passed
 * to the constructor and a drag preview. The preview is built from the element stored under
 * "FrameworkElement" in the data object.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using DalroVio.Controls.DragDrop;

namespace DalroVio.Audio.Models.KDSPSeries
{
    public class GenericDropTargetAdvisor : IDropTargetAdvisor
    {
        private readonly UIElement m_Container;

        #region IDropTargetAdvisor Members

        public bool ApplyMouseOffset
        {
            get { return true; }
        }

        public bool ClipVisualFeedbackToBounds
        {
            get { return false; }
        }

        public GenericDropTargetAdvisor(UIElement container)
        {
            m_Container = container;
        }

        public bool IsValidDataObject(IDataObject obj)
        {
            return false;
        }

        public DragDropEffects GetCurrentEffects(UIElement dropTarget, DragEventArgs e)
        {
            return DragDropEffects.None;
        }

        public void OnDropCompleted(IDataObject obj, UIElement dropTarget, Point point)
        {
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

        public UIElement GetVisualFeedback(IDataObject obj)
        {
            // The preview is a half-transparent rectangle painted with a VisualBrush of that
            // element and sized by its DesiredSize, which is read through reflection. An element
            // measured at 120 by 40 gives a 120 by 40 ghost, and turning off hit testing keeps it
            // from taking mouse input.
            UIElement element = (UIElement) obj.GetData("FrameworkElement");
            Type elementType = element.GetType();

            var rect = new Rectangle
                       {
                           Width = ((Size) elementType.GetProperty("DesiredSize").GetValue(element, null)).Width,
                           Height = ((Size) elementType.GetProperty("DesiredSize").GetValue(element, null)).Height,
                           Fill = new VisualBrush(element),
                           Opacity = 0.5,
                           IsHitTestVisible = false
                       };

            return rect;
        }

        #endregion

        #region IDropTargetAdvisor Members

        public UIElement GetTopContainer()
        {
            return m_Container;
        }

        #endregion
    }
}
