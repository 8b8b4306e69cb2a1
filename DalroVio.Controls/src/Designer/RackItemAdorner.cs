namespace DalroVio.Controls.Designer
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;

    /// <summary>
    /// Outline shown over a rack slot while its racked item (or the rack) is selected.
    /// </summary>
    public class RackItemAdorner : Adorner
    {
        private readonly VisualCollection m_Visuals;
        private readonly Border m_Outline;

        public RackItemAdorner(Control adornedElement)
            : base(adornedElement)
        {
            IsHitTestVisible = false;
            m_Outline = new Border
            {
                BorderBrush = SystemColors.HighlightBrush,
                BorderThickness = new Thickness(2),
            };
            m_Visuals = new VisualCollection(this) { m_Outline };
        }

        protected override int VisualChildrenCount
        {
            get { return m_Visuals.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return m_Visuals[index];
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            m_Outline.Arrange(new Rect(AdornedElement.RenderSize));
            return finalSize;
        }

        /// <summary>
        /// Removes the outline, once the adorner has left its layer.
        /// </summary>
        public void ClearVisualChildren()
        {
            m_Visuals.Clear();
        }
    }
}
