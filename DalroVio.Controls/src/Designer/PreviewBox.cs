using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

// ReSharper disable once CheckNamespace
namespace DalroVio.Controls.Designer;

/// <summary>
/// Represents DesignerCanvas preview area shown in outer area
/// </summary>
[TemplatePart(Name = PART_Thumb, Type = typeof(Thumb))]
[TemplatePart(Name = PART_Canvas, Type = typeof(Canvas))]
public class PreviewBox : Control
{
    public static readonly DependencyProperty ScrollViewerProperty = 
        DependencyProperty.Register(nameof(ScrollViewer), typeof(ScrollViewer), typeof(PreviewBox), 
            new PropertyMetadata(OnScrollViewerPropertyChanged));

    private const string PART_Thumb = "PART_PanThumb";
    private const string PART_Canvas = "PART_View";

    private Thumb? m_PanThumb;
    private Canvas? m_ViewCanvas;

    static PreviewBox()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(PreviewBox), 
            new FrameworkPropertyMetadata(typeof(PreviewBox)));      
    }

    /// <summary>
    /// Keeps exactly one LayoutUpdated subscription, on the current ScrollViewer only, so that the
    /// thumb follows the view being shown.
    /// </summary>
    private static void OnScrollViewerPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        PreviewBox box = (PreviewBox)obj;

        // Detach event handler from old ScrollViewer if any
        ScrollViewer? oldScrollViewer = e.OldValue as ScrollViewer;
        if (oldScrollViewer != null)
        {
            oldScrollViewer.LayoutUpdated -= box.OnScrollViewerLayoutUpdated;
        }

        // Attach event handler to new ScrollViewer if any
        ScrollViewer? newScrollViewer = e.NewValue as ScrollViewer;
        if (newScrollViewer != null)
        {
            // Wait for the ScrollViewer to be loaded and rendered first
            // before registering for the Layout updates of it's visual content.
            // Not doing so will cause the ExtentHeight to be sometimes incorrectly read
            // as 0.0 at initial layout phases.
            if (newScrollViewer.IsLoaded)
            {
                box.OnScrollViewerLayoutUpdated(newScrollViewer, new EventArgs());
                newScrollViewer.LayoutUpdated += box.OnScrollViewerLayoutUpdated;
            }
            else
            {
                // The handler removes itself after the first Loaded event, so it subscribes to
                // LayoutUpdated once even if the viewer is loaded again.
                RoutedEventHandler? deferredHandling = null;
                deferredHandling = (_, _) =>
                {
                    box.OnScrollViewerLayoutUpdated(newScrollViewer, new EventArgs());
                    newScrollViewer.LayoutUpdated += box.OnScrollViewerLayoutUpdated;

                    newScrollViewer.Loaded -= deferredHandling;
                };
                newScrollViewer.Loaded += deferredHandling;
            }
        }
    }

    public ScrollViewer? ScrollViewer
    {
        get => (ScrollViewer)GetValue(ScrollViewerProperty);
        set => SetValue(ScrollViewerProperty, value);
    }

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        m_PanThumb = Template.FindName(PART_Thumb, this) as Thumb;
        if (m_PanThumb != null)
        {
            m_PanThumb.DragDelta += OnPanThumbDragDelta;
        }

        m_ViewCanvas = Template.FindName(PART_Canvas, this) as Canvas;
        if (m_ViewCanvas != null)
        {
            m_ViewCanvas.MouseLeftButtonDown += OnViewCanvasMouseLeftButtonDown;
        }
    }

    protected override void OnTemplateChanged(ControlTemplate oldTemplate, ControlTemplate newTemplate)
    {
        base.OnTemplateChanged(oldTemplate, newTemplate);
        if (m_PanThumb != null)
        {
            m_PanThumb.DragDelta -= OnPanThumbDragDelta;
            m_PanThumb = null;
        }
        if (m_ViewCanvas != null)
        {
            m_ViewCanvas.MouseLeftButtonDown -= OnViewCanvasMouseLeftButtonDown;
            m_ViewCanvas = null;
        }
    }

    /// <summary>
    /// The thumb moves in preview pixels; dividing by scale converts the drag into content offsets.
    /// At scale 0.1, a 5-pixel drag scrolls 50 units.
    /// </summary>
    private void OnPanThumbDragDelta(object sender, DragDeltaEventArgs e)
    {
        // Ensures horizontal/vertical scrolling is permitted
        // using dragging Pan Thumb in permitted direction (regardless of Pan Thumb move or not)
        ComputeScalingValues(out double scale, out _, out _);
        ScrollViewer!.ScrollToHorizontalOffset(ScrollViewer.HorizontalOffset + e.HorizontalChange / scale);
        ScrollViewer.ScrollToVerticalOffset(ScrollViewer.VerticalOffset + e.VerticalChange / scale);
    }

    private void OnViewCanvasMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (m_PanThumb != null)
        {
            // Centers Pan Thumb on click location
            // Compute canvas coordinates of cursor position
            var viewCoord = e.GetPosition(m_ViewCanvas);
            // Moves the origin to the canvas centre so that a click at the centre maps to the
            // centred scroll position.
            viewCoord = new Point(viewCoord.X - m_ViewCanvas!.ActualWidth * 0.5, viewCoord.Y - m_ViewCanvas.ActualHeight * 0.5);

            ComputeScalingValues(out double scale, out _, out _);
            // Compute corresponding scrollview coordinates
            double sbCoordsX = viewCoord.X / scale;
            double sbCoordsY = viewCoord.Y / scale;

            // Ensures horizontal/vertical scrolling is centered to cursor position
            // using clicking in permitted direction (event if Pan Thumb do not move for zero offsets !)
            ScrollViewer!.ScrollToHorizontalOffset(sbCoordsX + (ScrollViewer.ExtentWidth - ScrollViewer.ViewportWidth) * 0.5);
            ScrollViewer.ScrollToVerticalOffset(sbCoordsY + (ScrollViewer.ExtentHeight - ScrollViewer.ViewportHeight) * 0.5);
        }
    }

    /// <summary>
    /// Resizes and repositions the thumb so it outlines the visible viewport in preview
    /// coordinates.
    /// </summary>
    private void OnScrollViewerLayoutUpdated(object sender, EventArgs e)
    {
        // Recompute preview rectangle because scrolling sizes could have changed...
        ComputeScalingValues(out double scale, out double xOffset, out double yOffset);
        if (m_PanThumb != null)
        {
            m_PanThumb.Width = ScrollViewer!.ViewportWidth * scale;
            m_PanThumb.Height = ScrollViewer.ViewportHeight * scale;

            Canvas.SetLeft(m_PanThumb, xOffset + ScrollViewer.HorizontalOffset * scale);
            Canvas.SetTop(m_PanThumb, yOffset + ScrollViewer.VerticalOffset * scale);
        }
    }

    /// <summary>
    /// Compute preview scaling values from scrollable area...
    /// </summary>
    private void ComputeScalingValues(out double scale, out double xOffset, out double yOffset)
    {
        // Using the larger of extent and viewport keeps the thumb inside the preview when the
        // content is smaller than the viewport.
        var areaWidth = Math.Max(ScrollViewer!.ExtentWidth, ScrollViewer.ViewportWidth);
        var areaHeight = Math.Max(ScrollViewer.ExtentHeight, ScrollViewer.ViewportHeight);
        double controlWidth = m_ViewCanvas?.ActualWidth ?? 0;
        double controlHeight = m_ViewCanvas?.ActualHeight ?? 0;
        // Compute scale ratio
        var ratioX = controlWidth / areaWidth;
        var ratioY = controlHeight / areaHeight;
        // The smaller ratio fits the whole area in both directions. Example: canvas 200x100, area
        // 2000x2000, so scale is 0.05 and the x offset is 50 to centre it.
        var localScale = ratioX < ratioY ? ratioX : ratioY;

        // Compute offset
        var localXOffset = (controlWidth - localScale * areaWidth) / 2;
        var localYOffset = (controlHeight - localScale * areaHeight) / 2;
        scale = localScale;
        xOffset = localXOffset;
        yOffset = localYOffset;
    }
}
