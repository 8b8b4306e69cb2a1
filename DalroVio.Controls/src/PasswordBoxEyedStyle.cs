using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DalroVio.Controls
{
    /// <summary>
    /// Style a <see cref="PasswordBoxEye"/> puts on its password boxes while it is held down: the box
    /// shows its password as plain text. The text is read when the style is applied, which is when the
    /// eye is pressed.
    /// </summary>
    public static class PasswordBoxEyedStyle
    {
        private static readonly Lazy<Style> m_EyedPasswordBoxStyle = new Lazy<Style>(CreateStyle);

        public static Style EyedPasswordBoxStyle
        {
            get { return m_EyedPasswordBoxStyle.Value; }
        }

        private static Style CreateStyle()
        {
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(Control.BackgroundProperty));
            border.SetValue(Border.BorderBrushProperty, new TemplateBindingExtension(Control.BorderBrushProperty));
            border.SetValue(Border.BorderThicknessProperty, new TemplateBindingExtension(Control.BorderThicknessProperty));
            border.SetValue(Border.PaddingProperty, new TemplateBindingExtension(Control.PaddingProperty));

            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetValue(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center);
            text.SetBinding(TextBlock.TextProperty, new Binding
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent),
                Converter = new PasswordTextConverter(),
            });
            border.AppendChild(text);

            var style = new Style(typeof(PasswordBox));
            style.Setters.Add(new Setter(Control.TemplateProperty, new ControlTemplate(typeof(PasswordBox)) { VisualTree = border }));
            return style;
        }

        private sealed class PasswordTextConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return (value as PasswordBox)?.Password ?? string.Empty;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return Binding.DoNothing;
            }
        }
    }
}
