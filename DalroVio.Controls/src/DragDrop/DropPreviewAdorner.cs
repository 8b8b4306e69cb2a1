using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace DalroVio.Controls.DragDrop
{
    /// <summary>
    /// Adorner that draws a preview element over the adorned element while something is dragged,
    /// moved by <see cref="Left"/> and <see cref="Top"/> (relative to the adorned element).
    /// </summary>
    public class DropPreviewAdorner : Adorner
    {
        readonly ContentPresenter m_Presenter;
        double m_Left;
        double m_Top;

        public DropPreviewAdorner(UIElement preview, UIElement adornedElement)
            : base(adornedElement)
        {
            IsHitTestVisible = false;
            m_Presenter = new ContentPresenter { Content = preview, IsHitTestVisible = false };
            AddVisualChild(m_Presenter);
        }

        /// <summary>
        /// Horizontal offset of the preview from the adorned element's left edge.
        /// </summary>
        public double Left
        {
            get { return m_Left; }
            set
            {
                m_Left = value;
                UpdatePosition();
            }
        }

        /// <summary>
        /// Vertical offset of the preview from the adorned element's top edge.
        /// </summary>
        public double Top
        {
            get { return m_Top; }
            set
            {
                m_Top = value;
                UpdatePosition();
            }
        }

        void UpdatePosition()
        {
            // The layer re-reads GetDesiredTransform on update, which moves the preview.
            if (Parent is AdornerLayer layer)
                layer.Update(AdornedElement);
        }

        protected override Size MeasureOverride(Size constraint)
        {
            m_Presenter.Measure(constraint);
            return m_Presenter.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            m_Presenter.Arrange(new Rect(finalSize));
            return finalSize;
        }

        protected override Visual GetVisualChild(int index)
        {
            return m_Presenter;
        }

        protected override int VisualChildrenCount => 1;

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            var result = new GeneralTransformGroup();
            result.Children.Add(base.GetDesiredTransform(transform));
            result.Children.Add(new TranslateTransform(m_Left, m_Top));
            return result;
        }
    }
}
