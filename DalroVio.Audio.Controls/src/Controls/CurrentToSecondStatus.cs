/*
 * A lookless WPF control that holds four dependency properties for a template to read. It has no
 * logic of its own, so all rendering and any use of these values depend on the style found through
 * its default style key.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Controls
{
    public class CurrentToSecondStatus : Control
    {
        public static readonly DependencyProperty IsSecondStatusSelectedProperty = DependencyProperty.Register("IsSecondStatusSelected", typeof(bool), typeof(CurrentToSecondStatus), new PropertyMetadata(false));
        /// <summary>
        /// Reads as 0 when nothing sets it.
        /// </summary>
        public static readonly DependencyProperty ArrowSizeProperty = DependencyProperty.Register("ArrowSize", typeof(int), typeof(CurrentToSecondStatus), new PropertyMetadata(0));
        /// <summary>
        /// Gap and SingleTextPadding are stored as strings with a null default, and nothing here
        /// converts them.
        /// </summary>
        public static readonly DependencyProperty GapProperty = DependencyProperty.Register("Gap", typeof(string), typeof(CurrentToSecondStatus), new PropertyMetadata(null));
        public static readonly DependencyProperty SingleTextPaddingProperty = DependencyProperty.Register("SingleTextPadding", typeof(string), typeof(CurrentToSecondStatus), new PropertyMetadata(null));

        static CurrentToSecondStatus()
        {
            // Without this override the control would use the base Control style and show nothing
            // of its own; keying the default style on this type makes WPF look up a theme style
            // for it.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(CurrentToSecondStatus), new FrameworkPropertyMetadata(typeof(CurrentToSecondStatus)));
        }

        /// <summary>
        /// Gets or sets whether the status is the first or the second.
        /// </summary>
        public bool IsSecondStatusSelected
        {
            // Registration types the value as bool with default false, so an unset control reads
            // false, meaning the first status.
            get { return (bool)GetValue(IsSecondStatusSelectedProperty); }
            set { SetValue(IsSecondStatusSelectedProperty, value); }
        }
        public int ArrowSize
        {
            get { return (int)GetValue(ArrowSizeProperty); }
            set { SetValue(ArrowSizeProperty, value); }
        }

        public string Gap
        {
            get { return (string)GetValue(GapProperty); }
            set { SetValue(GapProperty, value); }
        }

        public string SingleTextPadding
        {
            get { return (string)GetValue(SingleTextPaddingProperty); }
            set { SetValue(SingleTextPaddingProperty, value); }
        }
    }
}
