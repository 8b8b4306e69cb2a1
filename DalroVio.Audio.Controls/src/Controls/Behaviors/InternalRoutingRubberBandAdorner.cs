using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace DalroVio.Audio.Controls.Behaviors;

/// <summary>
/// Overlay that InternalRoutingRubberbandBehavior puts on a routing ListBox: a left-button drag
/// over the list draws a band, and the items the band touches become the list's selection. A plain
/// click (no drag beyond the system drag distance) is left to the ListBox.
/// </summary>
public class InternalRoutingRubberBandAdorner : Adorner
{
    #region Fields

    private readonly ListBox m_listBox;
    private readonly Brush m_fill;
    private readonly Pen m_pen;
    private Point? m_startPoint;
    private Point m_endPoint;
    private bool m_isDragging;

    #endregion Fields

    #region Constructors

    public InternalRoutingRubberBandAdorner(ListBox listBox)
        : base(listBox)
    {
        m_listBox = listBox;
        m_fill = new SolidColorBrush(Color.FromArgb(0x32, 0xFF, 0xFF, 0xFF));
        m_pen = new Pen(Brushes.White, 1d);
        // The overlay only draws: the mouse goes on reaching the list and its items.
        IsHitTestVisible = false;

        m_listBox.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
        m_listBox.PreviewMouseMove += OnPreviewMouseMove;
        m_listBox.PreviewMouseLeftButtonUp += OnPreviewMouseLeftButtonUp;
        m_listBox.LostMouseCapture += OnLostMouseCapture;
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Unhooks the list's mouse events and ends a drag in progress; called before the adorner
    /// leaves its layer.
    /// </summary>
    public void Detach()
    {
        m_listBox.PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;
        m_listBox.PreviewMouseMove -= OnPreviewMouseMove;
        m_listBox.PreviewMouseLeftButtonUp -= OnPreviewMouseLeftButtonUp;
        m_listBox.LostMouseCapture -= OnLostMouseCapture;

        endDrag();
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
        base.OnRender(drawingContext);

        if (!m_isDragging || m_startPoint is not { } start)
            return;

        drawingContext.DrawRectangle(m_fill, m_pen, new Rect(start, m_endPoint));
    }

    private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        m_startPoint = e.GetPosition(m_listBox);
        m_isDragging = false;
    }

    private void OnPreviewMouseMove(object sender, MouseEventArgs e)
    {
        if (m_startPoint is not { } start)
            return;

        if (e.LeftButton != MouseButtonState.Pressed)
        {
            endDrag();
            return;
        }

        m_endPoint = e.GetPosition(m_listBox);

        if (!m_isDragging)
        {
            // Below the system drag distance the press stays an ordinary click on an item.
            if (Math.Abs(m_endPoint.X - start.X) < SystemParameters.MinimumHorizontalDragDistance &&
                Math.Abs(m_endPoint.Y - start.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;

            m_isDragging = true;
            m_listBox.CaptureMouse();
        }

        selectItemsInBand(new Rect(start, m_endPoint));
        InvalidateVisual();
        e.Handled = true;
    }

    private void OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        // A drag ends here without letting the release select the item under the mouse.
        if (m_isDragging)
            e.Handled = true;

        endDrag();
    }

    private void OnLostMouseCapture(object sender, MouseEventArgs e)
    {
        if (m_isDragging && !m_listBox.IsMouseCaptured)
            endDrag();
    }

    private void selectItemsInBand(Rect band)
    {
        foreach (object item in m_listBox.Items)
        {
            if (m_listBox.ItemContainerGenerator.ContainerFromItem(item) is not ListBoxItem container || !container.IsVisible)
                continue;

            Rect bounds = container.TransformToAncestor(m_listBox)
                .TransformBounds(new Rect(0, 0, container.ActualWidth, container.ActualHeight));

            container.IsSelected = bounds.IntersectsWith(band);
        }
    }

    private void endDrag()
    {
        bool wasDragging = m_isDragging;

        m_startPoint = null;
        m_isDragging = false;

        if (!wasDragging)
            return;

        if (m_listBox.IsMouseCaptured)
            m_listBox.ReleaseMouseCapture();

        InvalidateVisual();
    }

    #endregion Methods
}
