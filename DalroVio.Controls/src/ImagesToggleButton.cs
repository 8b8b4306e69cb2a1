/*
 * Toggle button that holds two drawing brushes, one for the checked state and one for the
 * unchecked state, and leaves it to the default style for its own type to choose which one to
 * paint. Both start as null, and changing either one marks the control for re-render.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace DalroVio.Controls;

public class ImagesToggleButton : ToggleButton
{
    /// <summary>
    /// AffectsRender makes a new brush value invalidate rendering, so a swapped image shows without
    /// any change to layout.
    /// </summary>
    public static readonly DependencyProperty CheckedImageProperty =
            DependencyProperty.Register(nameof(CheckedImage),
                                        typeof(DrawingBrush),
                                        typeof(ImagesToggleButton),
                                        new FrameworkPropertyMetadata(null,
                                                                      FrameworkPropertyMetadataOptions.AffectsRender));

    public DrawingBrush CheckedImage
    {
        get => (DrawingBrush)GetValue(CheckedImageProperty);
        set => SetValue(CheckedImageProperty, value);
    }

    public static readonly DependencyProperty UncheckedImageProperty =
            DependencyProperty.Register(nameof(UncheckedImage),
                                        typeof(DrawingBrush),
                                        typeof(ImagesToggleButton),
                                        new FrameworkPropertyMetadata(null,
                                                                      FrameworkPropertyMetadataOptions.AffectsRender));

    public DrawingBrush UncheckedImage
    {
        get => (DrawingBrush)GetValue(UncheckedImageProperty);
        set => SetValue(UncheckedImageProperty, value);
    }
    /// <summary>
    /// Without this override the control would take ToggleButton's default style rather than the
    /// one keyed to ImagesToggleButton.
    /// </summary>
    static ImagesToggleButton()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(ImagesToggleButton), new FrameworkPropertyMetadata(typeof(ImagesToggleButton)));
    }
}
