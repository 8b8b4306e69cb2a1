using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Controls
{
    /// <summary>
    /// A button with no chrome of its own. When <see cref="Text"/> is set (e.g. an icon-font glyph such as
    /// "&#xe724;") and no other content is given, the text is what the button shows.
    /// </summary>
    public class PlainButton : Button
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text),
            typeof(string),
            typeof(PlainButton),
            new PropertyMetadata(null, OnTextChanged));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// Content set by the caller wins; the text only fills an empty button or replaces the previous text.
        /// </summary>
        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = (PlainButton)d;

            if (button.Content == null || Equals(button.Content, e.OldValue))
                button.Content = e.NewValue;
        }
    }
}
