/*
 * Content control carrying a TextPosition value, Bottom by default, for its template to read, with
 * its look taken from the default style keyed to its own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Controls;

public class HeaderTextBlock : ContentControl
{
    public static readonly DependencyProperty TextPositionProperty =
        DependencyProperty.Register(nameof(TextPosition), typeof(TextPosition), typeof(HeaderTextBlock), new PropertyMetadata(TextPosition.Bottom));

    public TextPosition TextPosition
    {
        get => (TextPosition)GetValue(TextPositionProperty);
        set => SetValue(TextPositionProperty, value);
    }
    /// <summary>
    /// Points the default style key at this type, so the theme style for HeaderTextBlock replaces
    /// the plain ContentControl one.
    /// </summary>
    static HeaderTextBlock()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(HeaderTextBlock), new FrameworkPropertyMetadata(typeof(HeaderTextBlock)));
    }
}
