using System.Windows;
using System.Windows.Controls.Primitives;

namespace DalroVio.Controls
{
    /// <summary>
    /// Keeps Value within [MinimumLimit, MaximumLimit] on top of the base slider's own range.
    /// </summary>
    public class LimitedSlider : AdvancedSlider  /**< Parent class is AdvancedSlider */
    {
        public static readonly DependencyProperty MinimumLimitProperty;
        public static readonly DependencyProperty MaximumLimitProperty;

        /// <summary>
        /// Gets or sets the minimum value limited (within the range of <see cref="System.Windows.Controls.Primitives.RangeBase.Maximum"/> and <see cref="System.Windows.Controls.Primitives.RangeBase.Minimum"/>).
        /// This is a <see cref="DependencyProperty"/>.
        /// </summary>
        public double MinimumLimit
        {
            get => (double)GetValue(MinimumLimitProperty);
            set => SetValue(MinimumLimitProperty, value);
        }

        /// <summary>
        /// Gets or sets the maximum value limited (within the range of <see cref="System.Windows.Controls.Primitives.RangeBase.Minimum"/> and <see cref="System.Windows.Controls.Primitives.RangeBase.Maximum"/>).
        /// This is a <see cref="DependencyProperty"/>.
        /// </summary>
        public double MaximumLimit
        {
            get => (double)GetValue(MaximumLimitProperty);
            set => SetValue(MaximumLimitProperty, value);
        }

        /// <summary>
        /// A limit change re-coerces Value first, so the virtual hook sees Value already inside the
        /// new limit.
        /// </summary>
        private static void OnMaximumLimitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var recipientImageSlider = (LimitedSlider)d;

            recipientImageSlider.CoerceValue(RangeBase.ValueProperty);
            recipientImageSlider.OnMaximumLimitChanged((double)e.OldValue, (double)e.NewValue);
        }

        private static void OnMinimumLimitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var recipientImageSlider = (LimitedSlider)d;

            recipientImageSlider.CoerceValue(RangeBase.ValueProperty);
            recipientImageSlider.OnMinimumLimitChanged((double)e.OldValue, (double)e.NewValue);
        }
        /// <inheritdoc />
        /// <remarks>Considers the <see cref="MaximumLimit"/> and <see cref="MinimumLimit"/> too</remarks>
        protected override double ClampConvertedValue(double value)
        {
            var result = base.ClampConvertedValue(value);

            var maximumLimitValue = ApplyMath(MaximumLimit);

            if (!double.IsNaN(maximumLimitValue) && maximumLimitValue < result)
                return maximumLimitValue;

            var minimumLimitValue = ApplyMath(MinimumLimit);

            if (!double.IsNaN(minimumLimitValue) && minimumLimitValue > result)
                return minimumLimitValue;

            return result;
        }

        /// <inheritdoc />
        protected override double OnCoerceValue(double value)
        {
            var minimumLimit = MinimumLimit;

            if (value < minimumLimit)
                return minimumLimit;

            var maximumLimit = MaximumLimit;

            if (value > maximumLimit)
                return maximumLimit;

            return base.OnCoerceValue(value);
        }

        /// <summary>
        /// Invoked when the <see cref="MaximumLimit"/> property has been changed.
        /// </summary>
        /// <param name="oldVal">The old value.</param>
        /// <param name="newVal">The new value.</param>
        protected virtual void OnMaximumLimitChanged(double oldVal, double newVal)
        {
        }

        /// <summary>
        /// Invoked when the <see cref="MinimumLimit"/> property has been changed.
        /// </summary>
        /// <param name="oldVal">The old value.</param>
        /// <param name="newVal">The new value.</param>
        protected virtual void OnMinimumLimitChanged(double oldVal, double newVal)
        {
        }

        /// <summary>
        /// The defaults double.MinValue and double.MaxValue leave Value unlimited until a limit is
        /// set. Limits are not coerced against Minimum and Maximum.
        /// </summary>
        static LimitedSlider()
        {
            MinimumLimitProperty = DependencyProperty.Register("MinimumLimit",
                typeof(double),
                typeof(LimitedSlider),
                new FrameworkPropertyMetadata(double.MinValue,
                    OnMinimumLimitChanged));

            MaximumLimitProperty = DependencyProperty.Register("MaximumLimit",
                typeof(double),
                typeof(LimitedSlider),
                new FrameworkPropertyMetadata(double.MaxValue,
                    OnMaximumLimitChanged));
        }
    }
}
