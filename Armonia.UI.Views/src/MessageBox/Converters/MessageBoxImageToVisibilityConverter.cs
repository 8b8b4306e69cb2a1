/*
 * Maps a MessageBoxImage to a Visibility, so a message box icon shows only when one is set: None
 * gives Collapsed and every other value gives Visible. Bindings can use the shared Default
 * instance instead of declaring their own resource.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Armonia.UI.Views.MessageBox.Converters;

[ValueConversion(typeof(MessageBoxImage), typeof(Visibility))]
public class MessageBoxImageToVisibilityConverter : IValueConverter
{
    /// <summary>
    /// Default instance for using as Static Resource
    /// </summary>
    public static MessageBoxImageToVisibilityConverter Default => Instancer._Instance;

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // The bound value must be a boxed MessageBoxImage; anything else fails this cast.
        var imageType = (MessageBoxImage)value;
        return imageType != MessageBoxImage.None ? Visibility.Visible : Visibility.Collapsed;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return new InvalidOperationException($"Unable to perform conversion from " +
                                             $"{(value == null ? "null" : value.GetType().ToString())} to {targetType}");
    }

    /// <summary>
    /// Holds the single instance that Default hands out.
    /// </summary>
    private static class Instancer
    {
        internal static readonly MessageBoxImageToVisibilityConverter _Instance = new();
    }
}
