using System.Windows;
using System.Windows.Controls.Primitives;

namespace DalroVio.Controls
{
    /// <summary>
    /// A <see cref="VoltageMeter"/> whose Value is kept within [MinimumLimit, MaximumLimit] on top of its own
    /// Minimum..Maximum range, as <see cref="LimitedSlider"/> does for a slider.
    /// </summary>
    public class LimitedVoltageMeter : VoltageMeter
    {
        public static readonly DependencyProperty MinimumLimitProperty;
        public static readonly DependencyProperty MaximumLimitProperty;

        /// <summary>
        /// Gets or sets the lowest value the meter shows. This is a <see cref="DependencyProperty"/>.
        /// </summary>
        public double MinimumLimit
        {
            get => (double)GetValue(MinimumLimitProperty);
            set => SetValue(MinimumLimitProperty, value);
        }

        /// <summary>
        /// Gets or sets the highest value the meter shows. This is a <see cref="DependencyProperty"/>.
        /// </summary>
        public double MaximumLimit
        {
            get => (double)GetValue(MaximumLimitProperty);
            set => SetValue(MaximumLimitProperty, value);
        }

        private static void OnLimitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((LimitedVoltageMeter)d).CoerceValue(RangeBase.ValueProperty);
        }

        /// <summary>
        /// Replaces the range coercion of the base metadata, so it clamps to Minimum..Maximum first and then
        /// to the limits.
        /// </summary>
        private static object OnCoerceValue(DependencyObject d, object baseValue)
        {
            var meter = (LimitedVoltageMeter)d;
            var value = (double)baseValue;

            if (value < meter.Minimum)
                value = meter.Minimum;
            if (value > meter.Maximum)
                value = meter.Maximum;
            if (value < meter.MinimumLimit)
                value = meter.MinimumLimit;
            if (value > meter.MaximumLimit)
                value = meter.MaximumLimit;

            return value;
        }

        /// <summary>
        /// The defaults double.MinValue and double.MaxValue leave Value unlimited until a limit is set.
        /// </summary>
        static LimitedVoltageMeter()
        {
            MinimumLimitProperty = DependencyProperty.Register(nameof(MinimumLimit), typeof(double), typeof(LimitedVoltageMeter),
                new FrameworkPropertyMetadata(double.MinValue, OnLimitChanged));

            MaximumLimitProperty = DependencyProperty.Register(nameof(MaximumLimit), typeof(double), typeof(LimitedVoltageMeter),
                new FrameworkPropertyMetadata(double.MaxValue, OnLimitChanged));

            ValueProperty.OverrideMetadata(typeof(LimitedVoltageMeter), new FrameworkPropertyMetadata(0.0, null, OnCoerceValue));
        }
    }
}
