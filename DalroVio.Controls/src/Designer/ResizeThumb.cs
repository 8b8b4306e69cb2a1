/*
 * Turns drag gestures into DesignerBox resize commands, each executed with the thumb as target.
 * DragStarted executes ResizeBegin, each DragDelta executes Resize with a ResizeData, and
 * DragCompleted executes ResizeEnd. ResizeDirection limits which axis may change, and None
 * suppresses all three commands. The thumb passes its own VerticalAlignment and
 * HorizontalAlignment in the data.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DalroVio.Controls.Designer.Resize;

// ReSharper disable once CheckNamespace
namespace DalroVio.Controls.Designer;

public class ResizeThumb : Thumb
{
    /// <summary>
    /// Defaults to both flags combined, which allows width and height to change.
    /// </summary>
    public static readonly DependencyProperty AllowedResizeDirectionProperty =
        DependencyProperty.Register(nameof(ResizeDirection), typeof(ResizeBehaviour), typeof(ResizeThumb),
            new FrameworkPropertyMetadata(ResizeBehaviour.Vertical | ResizeBehaviour.Horizontal));

    public static readonly DependencyProperty KeepAspectRatioProperty =
        DependencyProperty.Register(nameof(KeepAspectRatio), typeof(bool), typeof(ResizeThumb),
            new FrameworkPropertyMetadata(false));

    public static readonly DependencyProperty RelativeCenterProperty =
        DependencyProperty.Register(nameof(RelativeCenter), typeof(Point), typeof(ResizeThumb), 
            new FrameworkPropertyMetadata(new Point(0, 0)));

    public static readonly DependencyProperty SymmetricalProperty = DependencyProperty.Register(nameof(Symmetrical),
        typeof(bool), typeof(ResizeThumb),
        new FrameworkPropertyMetadata(false));

    public bool Symmetrical
    {
        get => (bool)GetValue(SymmetricalProperty);
        set => SetValue(SymmetricalProperty, value);
    }

    public bool KeepAspectRatio
    {
        get => (bool)GetValue(KeepAspectRatioProperty);
        set => SetValue(KeepAspectRatioProperty, value);
    }

    public ResizeBehaviour ResizeDirection
    {
        get => (ResizeBehaviour)GetValue(AllowedResizeDirectionProperty);
        set => SetValue(AllowedResizeDirectionProperty, value);
    }

    public Point RelativeCenter
    {
        get => (Point)GetValue(RelativeCenterProperty);
        set => SetValue(RelativeCenterProperty, value);
    }

    public ResizeThumb()
    {
        DragStarted += ResizeThumb_DragStarted;
        DragDelta += ResizeThumb_DragDelta;
        DragCompleted += ResizeThumb_DragCompleted;
    }

    private void ResizeThumb_DragCompleted(object sender, DragCompletedEventArgs e)
    {
        if (ResizeDirection == ResizeBehaviour.None)
            return;
        DesignerBox.ResizeEnd.Execute(null, this);
        e.Handled = true;
    }

    private void ResizeThumb_DragStarted(object sender, DragStartedEventArgs e)
    {
        if (ResizeDirection == ResizeBehaviour.None)
            return;
        DesignerBox.ResizeBegin.Execute(null, this);
        e.Handled = true;
    }

    private void ResizeThumb_DragDelta(object sender, DragDeltaEventArgs e)
    {
        // Shift is read on every delta, so pressing or releasing it in the middle of a drag
        // switches aspect-ratio locking on or off.
        bool holdingshift = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);

        var heightChange = e.VerticalChange;
        var widthChange = e.HorizontalChange;
        // The switch matches exact values. The combined Vertical | Horizontal value falls through
        // and keeps both changes. For example, a drag of 10 right and 5 down on a Vertical thumb
        // gives a heightChange of 5 and a widthChange of 0.
        switch (ResizeDirection)
        {
            case ResizeBehaviour.Vertical:
                widthChange = 0;
                break;
            case ResizeBehaviour.Horizontal:
                heightChange = 0;
                break;
            case ResizeBehaviour.None:
                return;
        }

        // No Resize command is sent when nothing changes, for example a purely horizontal drag on
        // a Vertical thumb.
        if (heightChange != 0 || widthChange != 0)
        {
            Resize.ResizeData data = new Resize.ResizeData(heightChange,
                widthChange,
                KeepAspectRatio | holdingshift,
                VerticalAlignment, HorizontalAlignment);
            DesignerBox.Resize.Execute(data, this);
        }

        // The event is marked handled even when no command was sent. Only the None case returns
        // earlier and leaves it unhandled.
        e.Handled = true;
    }
}
