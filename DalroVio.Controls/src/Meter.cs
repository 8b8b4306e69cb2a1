using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Drawing;
using DalroVio;
using DalroVio.Controls.Converters;
using DalroVio.Extensions;
using DalroVio.Interop;
using System.Windows.Threading;

namespace DalroVio.Controls
{
    /// <summary>
    /// Base for level meters: Value, inherited from ProgressBar, is the shown level and moves
    /// toward Voltage in fixed steps on dispatcher timers rather than jumping to it.
    /// </summary>
    public abstract class Meter : ProgressBar
    {
        /// <summary>
        /// The ruler visibility property
        /// </summary>
        public static readonly DependencyProperty RulerVisibilityProperty =
            DependencyProperty.Register("RulerVisibility", typeof(Visibility), typeof(Meter),
                new FrameworkPropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// The ruler position property
        /// </summary>
        public static readonly DependencyProperty RulerPositionProperty =
            DependencyProperty.Register("RulerPosition", typeof(RulerPosition), typeof(Meter),
                new FrameworkPropertyMetadata(RulerPosition.Center));

        /// <summary>
        /// The ticks size ratio property
        /// </summary>
        public static readonly DependencyProperty TicksSizeRatioProperty =
            DependencyProperty.Register("TicksSizeRatio", typeof(double), typeof(Meter),
                new FrameworkPropertyMetadata(-0.5, null, OnRatioCoerced));

        /// <summary>
        /// The tick frequency property
        /// </summary>
        public static readonly DependencyProperty TickFrequencyProperty =
            DependencyProperty.Register("TickFrequency", typeof(double), typeof(Meter),
                new FrameworkPropertyMetadata(1.0,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// The major ticks pass property
        /// </summary>
        public static readonly DependencyProperty MajorTicksPassProperty =
            DependencyProperty.Register("MajorTicksPass", typeof(int), typeof(Meter),
                new FrameworkPropertyMetadata(0,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// The voltage property
        /// </summary>
        public static readonly DependencyProperty VoltageProperty =
            DependencyProperty.Register("Voltage", typeof(double), typeof(Meter),
                new FrameworkPropertyMetadata(0.0,
                    FrameworkPropertyMetadataOptions.AffectsMeasure,
                    OnVoltageChanged));

        /// <summary>
        /// The growth rate property
        /// </summary>
        public static readonly DependencyProperty GrowthRateProperty =
            DependencyProperty.Register("GrowthRate", typeof(double), typeof(Meter),
            new FrameworkPropertyMetadata(0.1, OnGrowthRateChanged, CoerceGrowthRateValue));

        /// <summary>
        /// The growth tick time property
        /// </summary>
        public static readonly DependencyProperty GrowthTickTimeProperty =
            DependencyProperty.Register("GrowthTickTime", typeof(double), typeof(Meter),
            new FrameworkPropertyMetadata(0.01));

        /// <summary>
        /// The decay tick time property
        /// </summary>
        public static readonly DependencyProperty DecayTickTimeProperty =
            DependencyProperty.Register("DecayTickTime", typeof(double), typeof(Meter),
            new FrameworkPropertyMetadata(0.01));

        /// <summary>
        /// The decay rate property
        /// </summary>
        public static readonly DependencyProperty DecayRateProperty =
            DependencyProperty.Register("DecayRate", typeof(double), typeof(Meter),
            new FrameworkPropertyMetadata(0.1, OnDecayRateChanged, CoerceDecayRateValue));

        /// <summary>
        /// The delay before decay property
        /// </summary>
        public static readonly DependencyProperty DelayBeforeDecayProperty =
            DependencyProperty.Register("DelayBeforeDecay", typeof(double), typeof(Meter),
            new FrameworkPropertyMetadata(0.5));

        /// <summary>
        /// The status value property
        /// </summary>
        public static readonly DependencyProperty StatusValueProperty =
            DependencyProperty.Register("StatusValue", typeof(object), typeof(Meter));

        private DispatcherTimer m_DecayTimer;
        private DispatcherTimer m_GrowTimer;
        private DispatcherTimer m_WaitToDecayToZero;

        static Meter()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Meter), new FrameworkPropertyMetadata(typeof(Meter)));
        }

        private static void OnVoltageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Meter)d).OnVoltageChanged(e);
        }

        private static void OnGrowthRateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Meter)d).OnGrowthRateChanged(e);
        }

        /// <summary>
        /// The lower bound is double.Epsilon rather than zero, so each growth tick always moves
        /// Value at least a little and the grow timer can stop.
        /// </summary>
        private static object CoerceGrowthRateValue(DependencyObject d, object value)
        {
            var growthRate = (double)value;
            return growthRate.Clamp(double.Epsilon, 1.0);
        }

        private static void OnDecayRateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Meter)d).OnDecayRateChanged(e);
        }

        /// <summary>
        /// Zero is allowed here, unlike growth; with DecayRate 0 the value never moves down and the
        /// decay timer keeps ticking until the voltage changes.
        /// </summary>
        private static object CoerceDecayRateValue(DependencyObject d, object value)
        {
            var decayRate = (double)value;
            return decayRate.Clamp(0.0, 1.0);
        }

        /// <summary>
        /// Gets or sets the ruler visibility.
        /// </summary>
        /// <value>The ruler visibility.</value>
        public Visibility RulerVisibility
        {
            get { return (Visibility)GetValue(RulerVisibilityProperty); }
            set { SetValue(RulerVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the ruler position.
        /// </summary>
        /// <value>The ruler position.</value>
        public RulerPosition RulerPosition
        {
            get { return (RulerPosition)GetValue(RulerPositionProperty); }
            set { SetValue(RulerPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the ticks size ratio.
        /// </summary>
        /// <value>The tick ratio.</value>
        public double TicksSizeRatio
        {
            get { return (double)GetValue(TicksSizeRatioProperty); }
            set { SetValue(TicksSizeRatioProperty, value); }
        }

        /// <summary>
        /// Gets or sets the tick frequency.
        /// </summary>
        /// <value>The tick frequency.</value>
        public double TickFrequency
        {
            get { return (double)GetValue(TickFrequencyProperty); }
            set { SetValue(TickFrequencyProperty, value); }
        }

        //
        // Summary:
        //     Gets or sets the tick every number of ticks.
        //
        // Returns:
        //     The an tick every number of ticks value.
        public int MajorTicksPass
        {
            get { return (int)GetValue(MajorTicksPassProperty); }
            set { SetValue(MajorTicksPassProperty, value); }
        }

        /// <summary>
        /// Gets or sets the voltage.
        /// </summary>
        /// <value>The voltage.</value>
        public double Voltage
        {
            get { return (double)GetValue(VoltageProperty); }
            set { SetValue(VoltageProperty, value); }
        }

        /// <summary>
        /// Gets or sets the growth rate.
        /// </summary>
        /// <value>The growth rate.</value>
        public double GrowthRate
        {
            get { return (double)GetValue(GrowthRateProperty); }
            set { SetValue(GrowthRateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the growth tick time.
        /// </summary>
        /// <value>The growth tick time.</value>
        public double GrowthTickTime
        {
            get { return (double)GetValue(GrowthTickTimeProperty); }
            set { SetValue(GrowthTickTimeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the decay tick time.
        /// </summary>
        /// <value>The decay tick time.</value>
        public double DecayTickTime
        {
            get { return (double)GetValue(DecayTickTimeProperty); }
            set { SetValue(DecayTickTimeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the decay rate.
        /// </summary>
        /// <value>The decay rate.</value>
        public double DecayRate
        {
            get { return (double)GetValue(DecayRateProperty); }
            set { SetValue(DecayRateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the delay before decay.
        /// </summary>
        /// <value>The delay before decay.</value>
        public double DelayBeforeDecay
        {
            get { return (double)GetValue(DelayBeforeDecayProperty); }
            set { SetValue(DelayBeforeDecayProperty, value); }
        }

        /// <summary>
        /// Status value to be shown into ruler
        /// </summary>
        /// <value>The status value.</value>
        public object StatusValue
        {
            get { return GetValue(StatusValueProperty); }
            set { SetValue(StatusValueProperty, value); }
        }

        /// <summary>
        /// Maps status values to System.Drawing brushes, not WPF brushes; callers fill it through
        /// the read-only getter.
        /// </summary>
        private Dictionary<object, System.Drawing.Brush> m_AllowedValuesTable = new Dictionary<object, System.Drawing.Brush>();

        public Dictionary<object, System.Drawing.Brush> AllowedValuesTable
        {
            get { return m_AllowedValuesTable; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Meter"/> class.
        /// </summary>
        public Meter()
        {
            Unloaded += Meter_Unloaded;
        }

        /// <summary>
        /// Keeps the tick size ratio within -1..1; the default of -0.5 lies inside that range.
        /// </summary>
        private static object OnRatioCoerced(DependencyObject obj, Object value)
        {
            return ((double)value).Clamp(-1.0, 1.0);
        }

        /// <summary>
        /// Each new voltage stops the pending decay-to-zero wait and runs only the timer matching
        /// the direction of travel, so growth and decay never run together.
        /// </summary>
        protected virtual void OnVoltageChanged(DependencyPropertyChangedEventArgs e)
        {
            if (m_WaitToDecayToZero != null)
                m_WaitToDecayToZero.IsEnabled = false;

            // Equal voltage takes the grow path; GrowVoltage then sets Value to Voltage on its
            // first tick and stops.
            if (Voltage >= Value)
            {
                if (m_DecayTimer != null)
                    m_DecayTimer.IsEnabled = false;

                if (m_GrowTimer == null)
                {
                    m_GrowTimer = new DispatcherTimer();
                    m_GrowTimer.Tick += GrowVoltage;
                }


                // The interval is reread on every voltage change, so a new GrowthTickTime applies
                // from the next change.
                m_GrowTimer.Interval = TimeSpan.FromSeconds(GrowthTickTime);
                m_GrowTimer.IsEnabled = true;
            }
            else
            {
                if (m_GrowTimer != null)
                    m_GrowTimer.IsEnabled = false;

                if (m_DecayTimer == null)
                {
                    m_DecayTimer = new DispatcherTimer();
                    m_DecayTimer.Tick += DecayVoltage;
                }

                // The interval is reread on every voltage change, so a new DecayTickTime applies
                // from the next change.
                m_DecayTimer.Interval = TimeSpan.FromSeconds(DecayTickTime);
                m_DecayTimer.IsEnabled = true;
            }
        }

        protected virtual void OnGrowthRateChanged(DependencyPropertyChangedEventArgs e) { }
        protected virtual void OnDecayRateChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// Timers are stopped and dropped on unload; OnVoltageChanged creates them again lazily if
        /// the control is used after that.
        /// </summary>
        private void Meter_Unloaded(object sender, RoutedEventArgs e)
        {
            if (m_GrowTimer != null)
                m_GrowTimer.IsEnabled = false;
            m_GrowTimer = null;

            if (m_DecayTimer != null)
                m_DecayTimer.IsEnabled = false;

            if (m_WaitToDecayToZero != null)
                m_WaitToDecayToZero.IsEnabled = false;

            m_WaitToDecayToZero = null;
            m_DecayTimer = null;
        }

        protected override void OnValueChanged(double oldValue, double newValue)
        {
            base.OnValueChanged(oldValue, newValue);
        }

        /// <summary>
        /// The first tick after the wait switches the interval from DelayBeforeDecay to
        /// DecayTickTime, so only the initial wait uses the longer delay.
        /// </summary>
        private void DelayBeforeDecayToZero(object sender, EventArgs e)
        {
            if (m_WaitToDecayToZero.Interval == TimeSpan.FromSeconds(DelayBeforeDecay))
                m_WaitToDecayToZero.Interval = TimeSpan.FromSeconds(DecayTickTime);

            // The step is Maximum * DecayRate, which makes it a fraction of full scale; with
            // Maximum 100 and rate 0.1 each tick removes 10, and the level is clamped at Minimum.
            if (((Value - (Maximum * DecayRate)) < Minimum))
                Value = Minimum;
            else
                Value = Value - (Maximum * DecayRate);


            if (Value == Minimum && m_WaitToDecayToZero != null)
                m_WaitToDecayToZero.IsEnabled = false;
        }
        /// <summary>
        /// Each tick adds Maximum * GrowthRate and snaps to Voltage once the next step would pass
        /// it; for example Value 95, Maximum 100 and rate 0.1 give 100 instead of 105 when Voltage
        /// is 100.
        /// </summary>
        private void GrowVoltage(object sender, EventArgs e)
        {
            //here the value will be incremented by maximum * growth rate
            if (Value + (Maximum * GrowthRate) > Voltage)
                Value = Voltage;
            else
                Value = Value + (Maximum * GrowthRate);

            // The exact equality holds because Value was assigned Voltage directly above.
            if (Value == Voltage && m_GrowTimer != null)
                m_GrowTimer.IsEnabled = false;
        }
        /// <summary>
        /// Each tick mirrors GrowVoltage, snapping to Voltage, and also stops at Minimum because
        /// ProgressBar coerces Value up to Minimum when Voltage lies below it.
        /// </summary>
        private void DecayVoltage(object sender, EventArgs e)
        {
            //here the value will be decremented by maximum * decay rate
            if (Value - (Maximum * DecayRate) < Voltage)
                Value = Voltage;
            else
                Value = Value - (Maximum * DecayRate);

            if (Value == Voltage || Value == Minimum)
            {
                if (m_DecayTimer != null)
                    m_DecayTimer.IsEnabled = false;
            }
        }
    }
}
