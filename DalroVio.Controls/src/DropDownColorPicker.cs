namespace DalroVio.Controls
{
    using System.Windows;
    using System.Windows.Media;
    /// <summary>
    /// DropDownColorPicker control : a drop-down control used to select a color
    /// </summary>
    public class DropDownColorPicker : System.Windows.Controls.Control
    {
        /// <summary>
        ///  SelectedColor dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(Color), typeof(DropDownColorPicker), new PropertyMetadata(new Color()));

        public Color SelectedColor
        {
            get
            {
                return (Color)GetValue(SelectedColorProperty);
            }
            set
            {
                SetValue(SelectedColorProperty, value);
            }
        }

        /// <summary>
        /// Initializes static members of the DropDownColorPicker class.
        /// </summary>
        static DropDownColorPicker()
        {
            // DropDownColorPicker-specific: styles based on inheritance
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(DropDownColorPicker), new FrameworkPropertyMetadata(typeof(DropDownColorPicker)));

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DropDownColorPicker" /> class.
        /// </summary>
        public DropDownColorPicker()
        {
        }
    }

}
