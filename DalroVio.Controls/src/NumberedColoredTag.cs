/*
 * Holds two integers, a list of brushes and a point collection as dependency properties, with no
 * change callbacks or checks. Anything drawn from these values comes from the style found through
 * the default style key set in the static constructor.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DalroVio.Controls
{
    public class NumberedColoredTag : Control
    {
        public static readonly DependencyProperty ColorsPaletteProperty;

        public static readonly DependencyProperty NumberProperty;

        public static readonly DependencyProperty PointsProperty;

        /// <summary>
        /// Defaults to -1, while Number defaults to 0; neither value is range-checked.
        /// </summary>
        public static readonly DependencyProperty SecondaryNumberProperty;

        public int Number
        {
            get => (int)GetValue(NumberProperty);
            set => SetValue(NumberProperty, value);
        }

        public int SecondaryNumber
        {
            get => (int)GetValue(SecondaryNumberProperty);
            set => SetValue(SecondaryNumberProperty, value);
        }

        /// <summary>
        /// Null until set; the getter only casts what is stored, so an unset palette yields null,
        /// not an empty list.
        /// </summary>
        public IList<Brush> ColorsPalette
        {
            get => (IList<Brush>)GetValue(ColorsPaletteProperty);
            set => SetValue(ColorsPaletteProperty, value);
        }

        public PointCollection Points
        {
            get => (PointCollection)GetValue(PointsProperty);
            set => SetValue(PointsProperty, value);
        }
        
        /// <summary>
        /// Runs once before the type is first used, so the readonly fields are registered before
        /// any getter or setter reads them. The last call makes the control look up the style keyed
        /// on this type.
        /// </summary>
        static NumberedColoredTag()
        {
            ColorsPaletteProperty = DependencyProperty.Register("ColorsPalette",
                typeof(IList<Brush>),
                typeof(NumberedColoredTag),
                new PropertyMetadata(null));
            NumberProperty = DependencyProperty.Register("Number",
                typeof(int), typeof(NumberedColoredTag), new PropertyMetadata(0));
            PointsProperty = DependencyProperty.Register("Points", typeof(PointCollection),
                typeof(NumberedColoredTag), new PropertyMetadata(null));
            SecondaryNumberProperty = DependencyProperty.Register("SecondaryNumber",
                typeof(int), typeof(NumberedColoredTag), new PropertyMetadata(-1));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NumberedColoredTag),
                new FrameworkPropertyMetadata(typeof(NumberedColoredTag)));
        }
    }
}
