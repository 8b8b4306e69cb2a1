using System;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Controls
{
    /// <summary>
    /// Slider with a square law between the thumb and the value: the template's track follows
    /// <see cref="LinearValue"/>, and <see cref="RangeBase.Value"/> is
    /// Minimum + (Maximum - Minimum) * t², t being the thumb's share of the track, so the low end
    /// of the range gets most of the travel.
    /// </summary>
    public class QuadraticSlider : Slider
    {
        public static readonly DependencyProperty LinearValueProperty = DependencyProperty.Register(
            "LinearValue", typeof(double), typeof(QuadraticSlider),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnLinearValueChanged));

        private bool m_isSyncing;

        static QuadraticSlider()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(QuadraticSlider), new FrameworkPropertyMetadata(typeof(QuadraticSlider)));
        }

        /// <summary>
        /// Thumb position, between Minimum and Maximum like the value.
        /// </summary>
        public double LinearValue
        {
            get { return (double)GetValue(LinearValueProperty); }
            set { SetValue(LinearValueProperty, value); }
        }

        protected override void OnValueChanged(double oldValue, double newValue)
        {
            base.OnValueChanged(oldValue, newValue);
            SyncLinearValue();
        }

        protected override void OnMinimumChanged(double oldMinimum, double newMinimum)
        {
            base.OnMinimumChanged(oldMinimum, newMinimum);
            SyncLinearValue();
        }

        protected override void OnMaximumChanged(double oldMaximum, double newMaximum)
        {
            base.OnMaximumChanged(oldMaximum, newMaximum);
            SyncLinearValue();
        }

        private void SyncLinearValue()
        {
            if (m_isSyncing)
            {
                return;
            }

            var range = Maximum - Minimum;
            var share = range <= 0 ? 0 : Math.Sqrt(Math.Max(0, (Value - Minimum) / range));

            m_isSyncing = true;
            try
            {
                LinearValue = Minimum + range * share;
            }
            finally
            {
                m_isSyncing = false;
            }
        }

        private static void OnLinearValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var slider = (QuadraticSlider)d;
            if (slider.m_isSyncing)
            {
                return;
            }

            var range = slider.Maximum - slider.Minimum;
            var share = range <= 0 ? 0 : Math.Max(0, Math.Min(1, ((double)e.NewValue - slider.Minimum) / range));

            slider.m_isSyncing = true;
            try
            {
                slider.Value = slider.Minimum + range * share * share;
            }
            finally
            {
                slider.m_isSyncing = false;
            }
        }
    }
}
