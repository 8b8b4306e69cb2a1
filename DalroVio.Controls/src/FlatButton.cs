/*
 * A Button subclass that only declares dependency properties, each with a CLR wrapper, and points
 * its default style key at its own type. Nothing here reads the properties, so their effect comes
 * from whatever style or template binds to them.
 */
using DalroVio.Controls.Enums;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DalroVio.Controls
{
    public class FlatButton : Button
    {
        /// <summary>
        /// Buttons that never set ButtonType report ImageWithDescription.
        /// </summary>
        public static readonly DependencyProperty ButtonTypeProperty = DependencyProperty.Register("ButtonType", typeof(FlatButtonType), typeof(FlatButton), new PropertyMetadata(FlatButtonType.ImageWithDescription));

        public static readonly DependencyProperty ImageMarginProperty = DependencyProperty.Register("ImageMargin", typeof(Thickness), typeof(FlatButton), new PropertyMetadata(new Thickness(0)));
        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register("Image", typeof(Brush), typeof(FlatButton), new PropertyMetadata(null));
        /// <summary>
        /// The default is NaN, not 0, which WPF layout treats as an automatic size if bound to
        /// Width or Height.
        /// </summary>
        public static readonly DependencyProperty ImageSizeProperty = DependencyProperty.Register("ImageSize", typeof(double), typeof(FlatButton), new PropertyMetadata(Double.NaN));

        /// <summary>
        /// The default is 0.0, not the 1.0 usual for opacities.
        /// </summary>
        public static readonly DependencyProperty OpacityContentProperty = DependencyProperty.Register("OpacityContent", typeof(double), typeof(FlatButton), new PropertyMetadata(0.0));

        /// <summary>
        /// No mouse-over brush exists until one is assigned.
        /// </summary>
        public static readonly DependencyProperty ColorMouseOverProperty = DependencyProperty.Register("ColorMouseOver", (typeof(Brush)), typeof(FlatButton), new PropertyMetadata(null));
        /// <summary>
        /// XAML and bindings reach the property store directly, so logic added to these wrappers
        /// would be skipped on those paths.
        /// </summary>
        public Brush ColorMouseOver
        {
            get { return (Brush)GetValue(ColorMouseOverProperty); }
            set { SetValue(ColorMouseOverProperty, value); }
        }
        public double OpacityContent
        {
            get { return (double)GetValue(OpacityContentProperty); }
            set { SetValue(OpacityContentProperty, value); }
        }

        public FlatButtonType ButtonType
        {
            get { return (FlatButtonType)GetValue(ButtonTypeProperty); }
            set { SetValue(ButtonTypeProperty, value); }
        }

        public Brush Image
        {
            get { return (Brush)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        public Thickness ImageMargin
        {
            get { return (Thickness)GetValue(ImageMarginProperty); }
            set { SetValue(ImageMarginProperty, value); }
        }

        public double ImageSize
        {
            get { return (double)GetValue(ImageSizeProperty); }
            set { SetValue(ImageSizeProperty, value); }
        }

        /// <summary>
        /// Without this, the Button theme style is applied instead of one keyed to FlatButton.
        /// </summary>
        static FlatButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FlatButton), new FrameworkPropertyMetadata(typeof(FlatButton)));
        }
    }
}
