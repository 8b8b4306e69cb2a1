namespace DalroVio.Controls
{
    using System.Windows;
    using System.Windows.Controls.Primitives;
  
    /// <summary>
    /// Double QuadraticSlider control within a Slider
    /// </summary>
    public class DoubleQuadraticSlider : QuadraticSlider
    {
        /// <summary>
        /// Secondary value property
        /// </summary>
        public static readonly DependencyProperty SecondaryValueProperty =
            DependencyProperty.Register(
            "SecondaryValue",
            typeof(double),
            typeof(DoubleQuadraticSlider),
            new FrameworkPropertyMetadata(
                0.0,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.Journal,
                new PropertyChangedCallback(OnSecondaryValueChanged),
                new CoerceValueCallback(ConstrainToRange)),
            new ValidateValueCallback(IsValidDoubleValue));

        /// <summary>
        /// link values property
        /// </summary>
        public static readonly DependencyProperty LinkValuesProperty =
            DependencyProperty.Register(
            "LinkValues",
            typeof(bool),
            typeof(DoubleQuadraticSlider),
            new PropertyMetadata(
                false,
                OnLinkValuesChanged));

        private static void OnLinkValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DoubleQuadraticSlider)d).OnLinkValuesChanged((bool)e.OldValue, (bool)e.NewValue);
        }

        private void OnLinkValuesChanged(bool oldValue, bool newValue)
        {
            if (newValue)
            {
                // The offset is captured once, at the moment linking is switched on. For example,
                // Value 70 and SecondaryValue 50 keep a gap of 20 until linking is switched off
                // and on again.
                m_difference = Value - SecondaryValue;
            }
            else
            {
                m_difference = null;
            }
        }

        /// <summary>
        /// link values
        /// </summary>
        public bool LinkValues
        {
            get { return (bool)GetValue(LinkValuesProperty); }
            set { SetValue(LinkValuesProperty, value); }
        }

        /// <summary>
        /// secondary value
        /// </summary>
        public double SecondaryValue
        {
            get { return (double)GetValue(SecondaryValueProperty); }
            set { SetValue(SecondaryValueProperty, value); }
        }

        /// <summary>
        /// Static constructor
        /// </summary>
        static DoubleQuadraticSlider()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
              typeof(DoubleQuadraticSlider), new FrameworkPropertyMetadata(typeof(DoubleQuadraticSlider)));
        }

        bool m_linkValuesIsChanging;
        double? m_difference;

        public DoubleQuadraticSlider()
            : base()
        {
            // We are only interested in the initial difference.
            this.Loaded += new RoutedEventHandler(DoubleQuadraticSlider_Loaded);
        }

        /// <summary>
        /// The handler detaches itself, so the offset is taken only on the first Loaded. That
        /// covers LinkValues being set in markup before Value and SecondaryValue are final.
        /// </summary>
        private void DoubleQuadraticSlider_Loaded(object sender, RoutedEventArgs e)
        {
            Loaded -= new RoutedEventHandler(DoubleQuadraticSlider_Loaded);
            if (LinkValues)
            {
                m_difference = Value - SecondaryValue;
            }
        }

        /// <summary>
        /// NaN and infinities are rejected outright instead of being coerced.
        /// </summary>
        private static bool IsValidDoubleValue(object value)
        {
            double d = (double)value;
            return !double.IsNaN(d) && !double.IsInfinity(d);
        }

        private static void OnSecondaryValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DoubleQuadraticSlider)d).OnSecondaryValueChanged((double)e.OldValue, (double)e.NewValue);
        }

        /// <summary>
        /// Handles changes to the SecondaryValue property
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        protected virtual void OnSecondaryValueChanged(double oldValue, double newValue)
        {
            if (LinkValues)
            {
                if (!m_linkValuesIsChanging)
                {
                    if (m_difference != null)
                    {
                        // This flag stops the reverse OnValueChanged from writing SecondaryValue
                        // back, which would otherwise recurse between the two properties.
                        m_linkValuesIsChanging = true;
                        // Value is coerced to the range independently, so near Minimum or Maximum
                        // the stored gap may not hold.
                        Value = newValue + m_difference.Value;
                        m_linkValuesIsChanging = false;
                    }
                }
            }
        }

        /// <summary>
        /// The secondary value is clamped into [Minimum, Maximum], checking Minimum first. If the
        /// value is inside the range, it is returned unchanged.
        /// </summary>
        internal static object ConstrainToRange(DependencyObject d, object value)
        {
            var slider = (RangeBase)d;
            var min = slider.Minimum;
            var actual = (double)value;
            if (actual < min)
            {
                return min;
            }
            var max = slider.Maximum;
            if (actual > max)
            {
                return max;
            }
            return value;
        }

        /// <summary>
        /// Called when the Maximum property changes.
        /// </summary>
        /// <param name="oldMaximum">Old value of the Maximum property.</param>
        /// <param name="newMaximum">New value of the Maximum property.</param>
        protected override void OnMaximumChanged(double oldMaximum, double newMaximum)
        {
            // The secondary value is re-coerced whenever the range moves, so it never stays
            // outside the new bounds.
            this.CoerceValue(SecondaryValueProperty);
            base.OnMaximumChanged(oldMaximum, newMaximum);
        }

        /// <summary>
        /// Called when the Minimum property changes.
        /// </summary>
        /// <param name="oldMinimum">Old value of the Minimum property.</param>
        /// <param name="newMinimum">New value of the Minimum property.</param>
        protected override void OnMinimumChanged(double oldMinimum, double newMinimum)
        {
            this.CoerceValue(SecondaryValueProperty);
            base.OnMinimumChanged(oldMinimum, newMinimum);
        }

        /// <summary>
        /// Called when the Value property changes.
        /// </summary>
        /// <param name="oldValue">Old value of the Value property.</param>
        /// <param name="newValue">New value of the Value property.</param>
        protected override void OnValueChanged(double oldValue, double newValue)
        {
            if (LinkValues)
            {
                if (!m_linkValuesIsChanging)
                {
                    if (m_difference != null)
                    {
                        m_linkValuesIsChanging = true;
                        // This mirrors the secondary handler: Value 80 with a gap of 20 sets
                        // SecondaryValue to 60, which ConstrainToRange may then clamp.
                        SecondaryValue = newValue - m_difference.Value;
                        m_linkValuesIsChanging = false;
                    }
                }
            }
            base.OnValueChanged(oldValue, newValue);
        }
    }
}
