namespace DalroVio.Controls.Designer
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using VisualTreeHelper = DalroVio.Windows.VisualTreeHelper;

    /// <summary>
    /// A connection drawn between two anchors through a list of break points. The break points
    /// (<see cref="AnchorPathBreakControl"/>) can be dragged or deleted.
    /// </summary>
    public class ConnectionPathControl : Control
    {
        public static readonly DependencyProperty BreakPointsProperty = DependencyProperty.Register(
            "BreakPoints", typeof(IReadOnlyList<Point>), typeof(ConnectionPathControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        private int m_MovingIndex = -1;

        static ConnectionPathControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ConnectionPathControl), new FrameworkPropertyMetadata(typeof(ConnectionPathControl)));
        }

        /// <summary>
        /// Break points of the path, in designer canvas coordinates.
        /// </summary>
        public IReadOnlyList<Point> BreakPoints
        {
            get { return (IReadOnlyList<Point>)GetValue(BreakPointsProperty); }
            set { SetValue(BreakPointsProperty, value); }
        }

        /// <summary>
        /// Removes the break point at <paramref name="position"/>.
        /// </summary>
        public void DeletePathBreak(Point position)
        {
            var points = BreakPoints;
            if (points == null)
            {
                return;
            }

            var list = points.ToList();
            if (list.Remove(position))
            {
                BreakPoints = list;
            }
        }

        /// <summary>
        /// Starts dragging the break point at <paramref name="position"/>; the point follows the mouse
        /// until the left button is released. Further calls while a drag is in progress do nothing.
        /// </summary>
        public void BeginPathBreakMove(Point position)
        {
            if (m_MovingIndex >= 0)
            {
                return;
            }

            var points = BreakPoints;
            if (points == null)
            {
                return;
            }

            var index = points.ToList().IndexOf(position);
            if (index >= 0 && CaptureMouse())
            {
                m_MovingIndex = index;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (m_MovingIndex < 0)
            {
                return;
            }

            var canvas = VisualTreeHelper.FindParent<DesignerCanvas>(this);
            var points = BreakPoints;
            if (e.LeftButton != MouseButtonState.Pressed || canvas == null || points == null || m_MovingIndex >= points.Count)
            {
                EndPathBreakMove();
                return;
            }

            var list = points.ToList();
            list[m_MovingIndex] = e.GetPosition(canvas);
            BreakPoints = list;
            e.Handled = true;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (m_MovingIndex >= 0)
            {
                EndPathBreakMove();
                e.Handled = true;
            }

            base.OnMouseLeftButtonUp(e);
        }

        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            m_MovingIndex = -1;
            base.OnLostMouseCapture(e);
        }

        private void EndPathBreakMove()
        {
            m_MovingIndex = -1;
            if (IsMouseCaptured)
            {
                ReleaseMouseCapture();
            }
        }
    }
}
