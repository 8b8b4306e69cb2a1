/*
 * Shows a column of MeterLed cells whose count comes from the control's height and whose lit state
 * comes from Value within the Minimum–Maximum range. The static constructor registers every
 * dependency property, and each change callback forwards to a virtual instance handler. Changes to
 * ActualHeight, LedHeight, MinLedCount or MaxLedCount go through rebuildLeds(bool), which replaces
 * the items in LedsList by calling GenerateLeds, but only when the LED count changes. Changes to
 * the range, WarningThreshold or ShowClipLed reassign thresholds and types to the existing items
 * in place. Value and IsClipping only toggle each LED's overlay, and brush changes recolour LEDs
 * by the Type they were given. When ShowClipLed is true, item 0 is the clip LED, and the items
 * after it run from the highest threshold down to Minimum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DalroVio.Controls
{
    public partial class LedsMeterIgnorant : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// These nine properties are assigned once in the static constructor, which also sets their
        /// defaults and change callbacks.
        /// </summary>
        public static System.Windows.DependencyProperty LedHeightProperty;
        public static System.Windows.DependencyProperty MaxLedCountProperty;
        public static System.Windows.DependencyProperty MinLedCountProperty;
        public static System.Windows.DependencyProperty WarningThresholdProperty;
        public static System.Windows.DependencyProperty ShowClipLedProperty;
        public static System.Windows.DependencyProperty IsClippingProperty;
        public static System.Windows.DependencyProperty NormalBrushProperty;
        public static System.Windows.DependencyProperty WariningBrushProperty;
        public static System.Windows.DependencyProperty ClipBrushProperty;
        /// <summary>
        /// Minimum, Maximum and Value also carry a validate callback that rejects NaN and infinity,
        /// and Maximum and Value carry coerce callbacks that keep Minimum &lt;= Maximum and Value
        /// inside that range.
        /// </summary>
        public static readonly System.Windows.DependencyProperty MaximumProperty;
        public static readonly System.Windows.DependencyProperty MinimumProperty;
        public static readonly System.Windows.DependencyProperty ValueProperty;

        /// <summary>
        /// Lower end of the scale. Raising it past Maximum coerces Maximum up to it, and Value is
        /// re-coerced as well.
        /// </summary>
        public double Minimum
        {
            get
            {
                return (double)base.GetValue(LedsMeterIgnorant.MinimumProperty);
            }
            set
            {
                base.SetValue(LedsMeterIgnorant.MinimumProperty, value);
            }
        }
        /// <summary>
        /// Upper end of the scale, never below Minimum after coercion. The first LED after any clip
        /// LED spans the band just under this value.
        /// </summary>
        public double Maximum
        {
            get
            {
                return (double)base.GetValue(LedsMeterIgnorant.MaximumProperty);
            }
            set
            {
                base.SetValue(LedsMeterIgnorant.MaximumProperty, value);
            }
        }
        /// <summary>
        /// Binds two-way by default. The effective value is clamped to [Minimum, Maximum] by
        /// ConstrainToRange, so reading it back can differ from what was set.
        /// </summary>
        public double Value
        {
            get
            {
                return (double)base.GetValue(LedsMeterIgnorant.ValueProperty);
            }
            set
            {
                base.SetValue(LedsMeterIgnorant.ValueProperty, value);
            }
        }
        /// <summary>
        /// Pixel height used to divide ActualHeight into LEDs. With the default 15 and a height of
        /// 100, the count is 6 (100/15 = 6.67, truncated).
        /// </summary>
        public double LedHeight
        {
            get
            {
                return (double)base.GetValue(LedsMeterIgnorant.LedHeightProperty);
            }
            set
            {
                base.SetValue(LedsMeterIgnorant.LedHeightProperty, value);
            }
        }
        /// <summary>
        /// Lower clamp on the computed LED count. Its default of int.MinValue means no lower clamp.
        /// </summary>
        public int MinLedCount
        {
            get
            {
                return (int)base.GetValue(LedsMeterIgnorant.MinLedCountProperty);
            }
            set
            {
                base.SetValue(LedsMeterIgnorant.MinLedCountProperty, value);
            }
        }
        /// <summary>
        /// Upper clamp on the computed LED count. Its default of int.MaxValue means no upper clamp.
        /// </summary>
        public int MaxLedCount
        {
            get
            {
                return (int)base.GetValue(LedsMeterIgnorant.MaxLedCountProperty);
            }
            set
            {
                base.SetValue(LedsMeterIgnorant.MaxLedCountProperty, value);
            }
        }
        /// <summary>
        /// When true, the first item is reserved as the clip LED and is left out of the Value
        /// scale.
        /// </summary>
        public bool ShowClipLed
        {
            get
            {
                return (bool)base.GetValue(LedsMeterIgnorant.ShowClipLedProperty);
            }
            set
            {
                base.SetValue(LedsMeterIgnorant.ShowClipLedProperty, value);
            }
        }
        /// <summary>
        /// Drives only the clip LED. It has no effect while ShowClipLed is false.
        /// </summary>
        public bool IsClipping
        {
            get
            {
                return (bool)base.GetValue(LedsMeterIgnorant.IsClippingProperty);
            }
            set
            {
                base.SetValue(LedsMeterIgnorant.IsClippingProperty, value);
            }
        }
        /// <summary>
        /// LEDs whose whole band lies at or below this value get NormalBrush and the rest get
        /// WariningBrush. The default double.MaxValue makes every LED normal.
        /// </summary>
        public double WarningThreshold
        {
            get
            {
                return (double)base.GetValue(LedsMeterIgnorant.WarningThresholdProperty);
            }
            set
            {
                base.SetValue(LedsMeterIgnorant.WarningThresholdProperty, value);
            }
        }
        /// <summary>
        /// Applied to LEDs typed Normal. Changing it recolours those LEDs in place.
        /// </summary>
        public Brush NormalBrush
        {
            get
            {
                return (Brush)base.GetValue(LedsMeterIgnorant.NormalBrushProperty);
            }
            set
            {
                base.SetValue(LedsMeterIgnorant.NormalBrushProperty, value);
            }
        }
        public Brush ClipBrush
        {
            get
            {
                return (Brush)base.GetValue(LedsMeterIgnorant.ClipBrushProperty);
            }
            set
            {
                base.SetValue(LedsMeterIgnorant.ClipBrushProperty, value);
            }
        }
        public Brush WariningBrush
        {
            get
            {
                return (Brush)base.GetValue(LedsMeterIgnorant.WariningBrushProperty);
            }
            set
            {
                base.SetValue(LedsMeterIgnorant.WariningBrushProperty, value);
            }
        }

        /// <summary>
        /// InitializeComponent loads the XAML that defines LedsList, which every rebuild and
        /// handler below reads.
        /// </summary>
        public LedsMeterIgnorant()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Coerce callback for Maximum: a value below the current Minimum becomes Minimum, so
        /// Minimum 2 and a requested Maximum of 1 gives an effective Maximum of 2.
        /// </summary>
        private static object CoerceMaximum(System.Windows.DependencyObject d, object value)
        {
            LedsMeterIgnorant ledsMeterIgnorant = (LedsMeterIgnorant)d;
            double minimum = ledsMeterIgnorant.Minimum;
            if ((double)value < minimum)
            {
                return minimum;
            }
            return value;
        }
        /// <summary>
        /// Validate callback shared by Minimum, Maximum and Value. Returning false makes WPF reject
        /// the assignment with an exception rather than store it.
        /// </summary>
        private static bool IsValidDoubleValue(object value)
        {
            double number = (double)value;
            return !double.IsNaN(number) && !double.IsInfinity(number);
        }
        /// <summary>
        /// The static callbacks below cast the sender and the old and new values, then forward to
        /// the virtual instance handler so subclasses can override the reaction.
        /// </summary>
        private static void OnClipBrushChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            ((LedsMeterIgnorant)d).OnClipBrushChanged((Brush)e.OldValue, (Brush)e.NewValue);
        }
        private static void OnIsClippingChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            ((LedsMeterIgnorant)d).OnIsClippingChanged((bool)e.OldValue, (bool)e.NewValue);
        }
        private static void OnLedHeightChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            ((LedsMeterIgnorant)d).OnLedHeightChanged((double)e.OldValue, (double)e.NewValue);
        }
        /// <summary>
        /// Re-coerces Value before rebuilding, so the LEDs are lit against a Value that already
        /// fits the new Maximum.
        /// </summary>
        private static void OnMaximumChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            LedsMeterIgnorant ledsMeterIgnorant = (LedsMeterIgnorant)d;
            ledsMeterIgnorant.CoerceValue(LedsMeterIgnorant.ValueProperty);
            ledsMeterIgnorant.OnMaximumChanged((double)e.OldValue, (double)e.NewValue);
        }
        private static void OnMaxLedCountChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            ((LedsMeterIgnorant)d).OnMaxLedCountChanged((int)e.OldValue, (int)e.NewValue);
        }
        /// <summary>
        /// Maximum is coerced before Value because ConstrainToRange reads Maximum. With Min 0, Max
        /// 1 and a Value base of 5 shown as 1, setting Min to 2 makes Max 2 and Value 2. In the
        /// reverse order Value would briefly become 1, which is below the new Minimum.
        /// </summary>
        private static void OnMinimumChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            LedsMeterIgnorant ledsMeterIgnorant = (LedsMeterIgnorant)d;
            ledsMeterIgnorant.CoerceValue(LedsMeterIgnorant.MaximumProperty);
            ledsMeterIgnorant.CoerceValue(LedsMeterIgnorant.ValueProperty);
            ledsMeterIgnorant.OnMinimumChanged((double)e.OldValue, (double)e.NewValue);
        }
        private static void OnMinLedCountChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            ((LedsMeterIgnorant)d).OnMinLedCountChanged((int)e.OldValue, (int)e.NewValue);
        }
        private static void OnNormalBrushChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            ((LedsMeterIgnorant)d).OnNormalBrushChanged((Brush)e.OldValue, (Brush)e.NewValue);
        }
        private static void OnShowClipLedChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            ((LedsMeterIgnorant)d).OnShowClipLedChanged((bool)e.OldValue, (bool)e.NewValue);
        }
        private static void OnValueChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            ((LedsMeterIgnorant)d).OnValueChanged((double)e.OldValue, (double)e.NewValue);
        }
        private static void OnWariningBrushChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            ((LedsMeterIgnorant)d).OnWariningBrushChanged((Brush)e.OldValue, (Brush)e.NewValue);
        }
        private static void OnWarningThresholdChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            ((LedsMeterIgnorant)d).OnWarningThresholdChanged((double)e.OldValue, (double)e.NewValue);
        }

        /// <summary>
        /// Sets up the clip LED with threshold 0, ClipBrush and the Clip type, then lights it from
        /// IsClipping rather than from Value.
        /// </summary>
        private void rebuildClipLed(LedsMeterIgnorant.MeterLed clipLed)
        {
            clipLed.Threshold = 0.0;
            clipLed.Background = this.ClipBrush;
            clipLed.Type = LedsMeterIgnorant.MeterLed.LedType.Clip;
            // Passing ±double.MaxValue against threshold 0 forces the comparison in
            // UpdateIsEnabled: true always lights the LED and false always dims it.
            clipLed.UpdateIsEnabled(this.IsClipping ? double.MaxValue : -double.MaxValue);
        }
        /// <summary>
        /// Recomputes the LED count from the current height. With force false, it does nothing when
        /// the count matches the current items, so resize events that keep the count are cheap.
        /// </summary>
        private void rebuildLeds(bool force)
        {
            // Truncating division: a height of 100 with LedHeight 15 gives 6 LEDs. The result is
            // then clamped by MaxLedCount and MinLedCount, with MaxLedCount checked first.
            int ledCount = (int)(base.ActualHeight / this.LedHeight);
            if (ledCount > this.MaxLedCount)
            {
                ledCount = this.MaxLedCount;
            }
            else if (ledCount < this.MinLedCount)
            {
                ledCount = this.MinLedCount;
            }
            if (!force && ledCount == this.LedsList.Items.Count)
            {
                return;
            }
            // A full regeneration discards the old MeterLed objects, so any state held on them is
            // lost.
            this.LedsList.Items.Clear();
            foreach (LedsMeterIgnorant.MeterLed current in this.GenerateLeds(ledCount))
            {
                this.LedsList.Items.Add(current);
            }
        }
        /// <summary>
        /// Sets the threshold of one scale LED, picks its colour type, and then shows it against
        /// the current Value.
        /// </summary>
        private void rebuildLeds(LedsMeterIgnorant.MeterLed led, double threshold, bool previousFillWarning)
        {
            led.Threshold = threshold;
            // The LED is normal only when both its upper edge (previousFillWarning) and its lower
            // edge are at or below WarningThreshold. For example, with range 0–1, 4 LEDs and a
            // warning threshold of 0.5, the bands from the top are 0.75–1 (warning), 0.5–0.75
            // (warning), 0.25–0.5 (normal) and 0–0.25 (normal).
            if (threshold < this.WarningThreshold && previousFillWarning)
            {
                led.Background = this.NormalBrush;
                led.Type = LedsMeterIgnorant.MeterLed.LedType.Normal;
            }
            else
            {
                led.Background = this.WariningBrush;
                led.Type = LedsMeterIgnorant.MeterLed.LedType.Warning;
            }
            // Thresholds are reassigned first, so the lit state reflects the new band without
            // waiting for Value to change.
            led.UpdateIsEnabled(this.Value);
        }
        /// <summary>
        /// Redistributes thresholds and types over the existing items without changing how many
        /// there are. This is used when the range, the warning level or the clip setting changes.
        /// </summary>
        private void rebuildLedsSoft()
        {
            // An empty list means no LEDs have been generated yet, so there is nothing to update.
            if (this.LedsList.Items.Count == 0)
            {
                return;
            }
            int i = 0;
            // Item 0 becomes the clip LED. If ShowClipLed was just turned off, the loop below
            // starts at 0 and turns that same item back into a scale LED.
            if (this.ShowClipLed)
            {
                LedsMeterIgnorant.MeterLed clipLed = (LedsMeterIgnorant.MeterLed)this.LedsList.Items[i];
                this.rebuildClipLed(clipLed);
                i = 1;
            }
            // The scale is split evenly over the non-clip items. With only the clip item the
            // divisor is 0, but the loop then runs zero times.
            double step = (this.Maximum - this.Minimum) / (this.LedsList.Items.Count - i);
            double threshold = this.Maximum;
            for (int j = i; j < this.LedsList.Items.Count; j++)
            {
                // This captures the LED's upper edge before the step is taken, so the normal or
                // warning test sees both ends of its band.
                bool previousFillWarning = threshold <= this.WarningThreshold;
                threshold -= step;
                // Floating-point subtraction can undershoot, so the last threshold is clamped to
                // exactly Minimum.
                if (threshold < this.Minimum)
                {
                    threshold = this.Minimum;
                }
                rebuildLeds((LedsMeterIgnorant.MeterLed)this.LedsList.Items[j], threshold, previousFillWarning);
            }
        }
        /// <summary>
        /// Coerce callback for Value: Minimum is checked first, then Maximum. With a range of 0–1,
        /// a value of -3 becomes 0, 7 becomes 1, and 0.4 is returned unchanged.
        /// </summary>
        internal static object ConstrainToRange(System.Windows.DependencyObject d, object value)
        {
            LedsMeterIgnorant ledsMeterIgnorant = (LedsMeterIgnorant)d;
            double minimum = ledsMeterIgnorant.Minimum;
            double number = (double)value;
            if (number < minimum)
            {
                return minimum;
            }
            double maximum = ledsMeterIgnorant.Maximum;
            if (number > maximum)
            {
                return maximum;
            }
            return value;
        }
        /// <summary>
        /// Builds a new list of totalLeds items, with the clip LED first when ShowClipLed is true,
        /// followed by scale LEDs whose thresholds fall from Maximum minus one step down to
        /// Minimum.
        /// </summary>
        protected virtual IEnumerable<LedsMeterIgnorant.MeterLed> GenerateLeds(int totalLeds)
        {
            List<LedsMeterIgnorant.MeterLed> list = new System.Collections.Generic.List<LedsMeterIgnorant.MeterLed>();
            if (this.ShowClipLed)
            {
                LedsMeterIgnorant.MeterLed meterLed = new LedsMeterIgnorant.MeterLed();
                this.rebuildClipLed(meterLed);
                list.Add(meterLed);
                // The clip LED uses one of the slots, so the scale is spread over the remaining
                // count. A count of 1 leaves only the clip LED.
                totalLeds--;
            }
            // With range 0–1 and 4 scale LEDs, the step is 0.25 and the thresholds are 0.75, 0.5,
            // 0.25 and 0. When Maximum equals Minimum, the step is 0 and every threshold is
            // Maximum.
            double step = (this.Maximum - this.Minimum) / totalLeds;
            double threshold = this.Maximum;
            for (int i = 0; i < totalLeds; i++)
            {
                LedsMeterIgnorant.MeterLed led = new LedsMeterIgnorant.MeterLed();
                bool previousFillWarning = threshold <= this.WarningThreshold;
                threshold -= step;
                if (threshold < this.Minimum)
                {
                    threshold = this.Minimum;
                }
                this.rebuildLeds(led, threshold, previousFillWarning);
                list.Add(led);
            }
            return list;
        }
        /// <summary>
        /// With ShowClipLed true, the first item is the clip LED, so only that item's Background
        /// changes. An empty list returns without doing anything.
        /// </summary>
        protected virtual void OnClipBrushChanged(Brush oldBrush, Brush newBrush)
        {
            if (!this.ShowClipLed)
            {
                return;
            }
            LedsMeterIgnorant.MeterLed meterLed = this.LedsList.Items.OfType<LedsMeterIgnorant.MeterLed>().FirstOrDefault<LedsMeterIgnorant.MeterLed>();
            if (meterLed == null)
            {
                return;
            }
            meterLed.Background = newBrush;
        }
        /// <summary>
        /// Relights only the first item, the clip LED, using the same forced comparison as
        /// rebuildClipLed.
        /// </summary>
        protected virtual void OnIsClippingChanged(bool oldValue, bool newValue)
        {
            if (!this.ShowClipLed)
            {
                return;
            }
            LedsMeterIgnorant.MeterLed meterLed = this.LedsList.Items.OfType<LedsMeterIgnorant.MeterLed>().FirstOrDefault<LedsMeterIgnorant.MeterLed>();
            if (meterLed == null)
            {
                return;
            }
            meterLed.UpdateIsEnabled(newValue ? double.MaxValue : -double.MaxValue);
        }
        /// <summary>
        /// The LED height, MaxLedCount and MinLedCount handlers all recompute the count and
        /// regenerate the items only when it differs.
        /// </summary>
        protected virtual void OnLedHeightChanged(double oldValue, double newValue)
        {
            this.rebuildLeds(false);
        }
        /// <summary>
        /// Range changes keep the item count and only redistribute thresholds. Value has already
        /// been re-coerced by the static callback.
        /// </summary>
        protected virtual void OnMaximumChanged(double oldMaximum, double newMaximum)
        {
            this.rebuildLedsSoft();
        }
        protected virtual void OnMaxLedCountChanged(int oldValue, int newValue)
        {
            this.rebuildLeds(false);
        }
        protected virtual void OnMinimumChanged(double oldMinimum, double newMinimum)
        {
            this.rebuildLedsSoft();
        }
        protected virtual void OnMinLedCountChanged(int oldValue, int newValue)
        {
            this.rebuildLeds(false);
        }
        /// <summary>
        /// Recolours only LEDs whose stored Type is Normal. The Type is set at build time, so this
        /// stays correct until WarningThreshold changes retype the items.
        /// </summary>
        protected virtual void OnNormalBrushChanged(Brush oldBrush, Brush newBrush)
        {
            foreach (LedsMeterIgnorant.MeterLed current in from x in this.LedsList.Items.OfType<LedsMeterIgnorant.MeterLed>()
                                                           where x.Type == LedsMeterIgnorant.MeterLed.LedType.Normal
                                                           select x)
            {
                current.Background = newBrush;
            }
        }
        /// <summary>
        /// No dedicated callback exists for ActualHeight, so it is caught here. Every layout-driven
        /// height change reaches rebuildLeds(false).
        /// </summary>
        protected override void OnPropertyChanged(System.Windows.DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == System.Windows.FrameworkElement.ActualHeightProperty)
            {
                this.rebuildLeds(false);
            }
        }
        /// <summary>
        /// The count is kept, so turning ShowClipLed on takes the top scale slot for the clip LED
        /// instead of adding a new one.
        /// </summary>
        protected virtual void OnShowClipLedChanged(bool oldValue, bool newValue)
        {
            this.rebuildLedsSoft();
        }
        /// <summary>
        /// Only the lit state changes here. Thresholds and colours stay as they were.
        /// </summary>
        protected virtual void OnValueChanged(double oldValue, double newValue)
        {
            // While the control is hidden, Value changes are not shown. The LEDs pick up the
            // current Value at the next rebuild or at the next Value change while visible.
            if (!base.IsVisible)
            {
                return;
            }
            int lastIndex = this.LedsList.Items.Count - 1;
            // The clip LED is skipped so that Value can never light it. It follows IsClipping
            // only.
            int firstIndex = (!this.ShowClipLed) ? 0 : 1;
            for (int i = lastIndex; i >= firstIndex; i--)
            {
                ((LedsMeterIgnorant.MeterLed)this.LedsList.Items[i]).UpdateIsEnabled(newValue);
            }
        }
        /// <summary>
        /// Same as the NormalBrush handler, but for LEDs typed Warning.
        /// </summary>
        protected virtual void OnWariningBrushChanged(Brush oldBrush, Brush newBrush)
        {
            foreach (LedsMeterIgnorant.MeterLed current in from x in this.LedsList.Items.OfType<LedsMeterIgnorant.MeterLed>()
                                                           where x.Type == LedsMeterIgnorant.MeterLed.LedType.Warning
                                                           select x)
            {
                current.Background = newBrush;
            }
        }
        /// <summary>
        /// Rethresholding retypes every scale LED against the new level and assigns the current
        /// brushes.
        /// </summary>
        protected virtual void OnWarningThresholdChanged(double oldValue, double newValue)
        {
            this.rebuildLedsSoft();
        }
        /// <summary>
        /// Registers all properties with their defaults. Defaults do not fire change callbacks, so
        /// no handler runs before LedsList exists.
        /// </summary>
        static LedsMeterIgnorant()
        {
            LedsMeterIgnorant.LedHeightProperty = System.Windows.DependencyProperty.Register("LedHeight", typeof(double), typeof(LedsMeterIgnorant), new FrameworkPropertyMetadata(15.0, new System.Windows.PropertyChangedCallback(LedsMeterIgnorant.OnLedHeightChanged)));
            // The int.MaxValue and int.MinValue defaults leave the count set by height alone.
            LedsMeterIgnorant.MaxLedCountProperty = System.Windows.DependencyProperty.Register("MaxLedCount", typeof(int), typeof(LedsMeterIgnorant), new FrameworkPropertyMetadata(int.MaxValue, new System.Windows.PropertyChangedCallback(LedsMeterIgnorant.OnMaxLedCountChanged)));
            LedsMeterIgnorant.MinLedCountProperty = System.Windows.DependencyProperty.Register("MinLedCount", typeof(int), typeof(LedsMeterIgnorant), new FrameworkPropertyMetadata(int.MinValue, new System.Windows.PropertyChangedCallback(LedsMeterIgnorant.OnMinLedCountChanged)));
            LedsMeterIgnorant.WarningThresholdProperty = System.Windows.DependencyProperty.Register("WarningThreshold", typeof(double), typeof(LedsMeterIgnorant), new FrameworkPropertyMetadata(double.MaxValue, new System.Windows.PropertyChangedCallback(LedsMeterIgnorant.OnWarningThresholdChanged)));
            LedsMeterIgnorant.ShowClipLedProperty = System.Windows.DependencyProperty.Register("ShowClipLed", typeof(bool), typeof(LedsMeterIgnorant), new FrameworkPropertyMetadata(false, new System.Windows.PropertyChangedCallback(LedsMeterIgnorant.OnShowClipLedChanged)));
            LedsMeterIgnorant.IsClippingProperty = System.Windows.DependencyProperty.Register("IsClipping", typeof(bool), typeof(LedsMeterIgnorant), new FrameworkPropertyMetadata(false, new System.Windows.PropertyChangedCallback(LedsMeterIgnorant.OnIsClippingChanged)));
            LedsMeterIgnorant.NormalBrushProperty = System.Windows.DependencyProperty.Register("NormalBrush", typeof(Brush), typeof(LedsMeterIgnorant), new FrameworkPropertyMetadata(Brushes.Aquamarine, new System.Windows.PropertyChangedCallback(LedsMeterIgnorant.OnNormalBrushChanged)));
            LedsMeterIgnorant.WariningBrushProperty = System.Windows.DependencyProperty.Register("WariningBrush", typeof(Brush), typeof(LedsMeterIgnorant), new FrameworkPropertyMetadata(Brushes.Orange, new System.Windows.PropertyChangedCallback(LedsMeterIgnorant.OnWariningBrushChanged)));
            LedsMeterIgnorant.ClipBrushProperty = System.Windows.DependencyProperty.Register("ClipBrush", typeof(Brush), typeof(LedsMeterIgnorant), new FrameworkPropertyMetadata(Brushes.Red, new System.Windows.PropertyChangedCallback(LedsMeterIgnorant.OnClipBrushChanged)));

            // Minimum and Maximum default to 0 and 1, so Value is read as a fraction of full scale
            // unless they are changed.
            LedsMeterIgnorant.MinimumProperty = System.Windows.DependencyProperty.Register("Minimum", typeof(double), typeof(LedsMeterIgnorant), new FrameworkPropertyMetadata(0.0, new System.Windows.PropertyChangedCallback(LedsMeterIgnorant.OnMinimumChanged)), new System.Windows.ValidateValueCallback(LedsMeterIgnorant.IsValidDoubleValue));
            // The coerce callback keeps Maximum >= Minimum. WPF keeps the requested base value, so
            // lowering Minimum later can restore that requested Maximum.
            LedsMeterIgnorant.MaximumProperty = System.Windows.DependencyProperty.Register("Maximum", typeof(double), typeof(LedsMeterIgnorant), new FrameworkPropertyMetadata(1.0, new System.Windows.PropertyChangedCallback(LedsMeterIgnorant.OnMaximumChanged), new System.Windows.CoerceValueCallback(LedsMeterIgnorant.CoerceMaximum)), new System.Windows.ValidateValueCallback(LedsMeterIgnorant.IsValidDoubleValue));
            // Value binds two-way by default and is journaled. ConstrainToRange clamps the
            // effective value, and the validate callback rejects NaN and infinity.
            LedsMeterIgnorant.ValueProperty = System.Windows.DependencyProperty.Register("Value", typeof(double), typeof(LedsMeterIgnorant), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.Journal, new System.Windows.PropertyChangedCallback(LedsMeterIgnorant.OnValueChanged), new System.Windows.CoerceValueCallback(LedsMeterIgnorant.ConstrainToRange)), new System.Windows.ValidateValueCallback(LedsMeterIgnorant.IsValidDoubleValue));
        }

        /// <summary>
        /// One LED cell: its Background shows the colour, and an inner semi-transparent black
        /// border placed over it dims the cell when not lit.
        /// </summary>
        public class MeterLed : Border
        {
            /// <summary>
            /// The first colour is the opaque dark grey used for the cell's outline. The second is
            /// the black at alpha 170 that darkens an unlit cell.
            /// </summary>
            private static readonly System.Windows.Media.Color m_borderBrushColor = System.Windows.Media.Color.FromArgb(255, 33, 33, 33);
            private static readonly System.Windows.Media.Color m_overlayColor = System.Windows.Media.Color.FromArgb(170, 0, 0, 0);
            private readonly Border m_innerBorder;
            /// <summary>
            /// The LED is lit when the displayed value is strictly greater than this.
            /// </summary>
            public double Threshold { get; set; }
            internal MeterLed.LedType Type { get; set; }

            /// <summary>
            /// The overlay is the only child, so the Background set later shows through only when
            /// the overlay is hidden.
            /// </summary>
            public MeterLed()
            {
                this.m_innerBorder = new System.Windows.Controls.Border
                {
                    Background = new System.Windows.Media.SolidColorBrush(MeterLed.m_overlayColor)
                };
                base.BorderBrush = new System.Windows.Media.SolidColorBrush(MeterLed.m_borderBrushColor);
                base.BorderThickness = new System.Windows.Thickness(1.0);
                base.Child = this.m_innerBorder;
            }
            /// <summary>
            /// Lit means the overlay is hidden. A value equal to the threshold leaves the LED dim,
            /// so Value at Minimum lights none of the scale LEDs.
            /// </summary>
            public bool UpdateIsEnabled(double currentValue)
            {
                // Hidden rather than Collapsed keeps the overlay's layout slot, so lighting a cell
                // does not change its size.
                this.m_innerBorder.Visibility = ((currentValue > this.Threshold) ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible);
                return true;
            }

            /// <summary>
            /// Records which brush an LED was given, so brush-change handlers can recolour the
            /// matching LEDs without recomputing thresholds.
            /// </summary>
            internal enum LedType
            {
                Normal,
                Warning,
                Clip
            }
        }
    }
}
