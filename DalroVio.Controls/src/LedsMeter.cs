/*
 * Shows the RangeBase Value as a column of MeterLed objects in LedsCollection, ordered top to
 * bottom: an optional clip LED, then the value LEDs from Maximum down to Minimum, then an optional
 * signal-presence LED. A full rebuild works out the LED count from ActualHeight and LedHeight and
 * recreates every LED through GenerateLeds. A soft rebuild keeps the existing LEDs and only
 * reassigns their thresholds, brushes and types. Property-change callbacks choose between the two,
 * and a rebuilding flag turns any rebuild requested during another into a pending request that
 * rebuildWhatIsNeeded replays afterwards. Changes to Value, IsClipping and IsSignalPresent only
 * switch LEDs on or off, and are skipped while the control is hidden.
 */
using Caliburn.Micro;
using DalroVio.Controls.Models;
using DalroVio.Versioning;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace DalroVio.Controls;

public class LedsMeter : RangeBase
{
    /// <summary>
    /// Divisor for ActualHeight when a full rebuild sizes the meter. The default of 15 gives a
    /// 300-high control 20 LEDs before clamping.
    /// </summary>
    public static DependencyProperty LedHeightProperty;

    /// <summary>
    /// MinLedCount and MaxLedCount clamp the count derived from the height. Their defaults,
    /// int.MinValue and int.MaxValue, leave it unclamped.
    /// </summary>
    public static DependencyProperty MinLedCountProperty;

    /// <summary>
    /// Used only when UseDynamicMinimum is set. Each value LED then spans this amount, and Minimum
    /// is derived from it rather than the step being derived from the range.
    /// </summary>
    public static DependencyProperty StepValueProperty;

    public static DependencyProperty MaxLedCountProperty;

    /// <summary>
    /// LEDs whose threshold is at or above this value get the warning brush. The default,
    /// double.MaxValue, puts every LED below it, so all value LEDs come out Normal.
    /// </summary>
    public static DependencyProperty WarningThresholdProperty;

    public static DependencyProperty ShowClipLedProperty;

    public static DependencyProperty IsClippingProperty;

    public static DependencyProperty UseDynamicMinimumProperty;

    public static DependencyProperty ShowSignalPresenceLedProperty;

    public static DependencyProperty IsSignalPresentProperty;

    public static DependencyProperty NormalBrushProperty;

    public static DependencyProperty WariningBrushProperty;

    public static DependencyProperty ClipBrushProperty;

    /// <summary>
    /// Set while either rebuild runs. A rebuild requested in the meantime is recorded in the
    /// request flags instead of running nested; one example is the Minimum change a dynamic-minimum
    /// layout causes.
    /// </summary>
    private bool m_isRebuilding;

    /// <summary>
    /// Inclusive index range of the value LEDs that UpdateValueLeds walks. The max index excludes a
    /// trailing signal-presence LED, and the min index skips a leading clip LED.
    /// </summary>
    private int m_maxValueIndex;

    private int m_minValueIndex;

    /// <summary>
    /// Pending requests that rebuildWhatIsNeeded replays once the current rebuild has ended.
    /// </summary>
    private bool m_requestRebuildFull;

    private bool m_requestRebuildSoft;

    /// <summary>
    /// True when a rebuild was asked for before the control was loaded; the Loaded handler then
    /// runs one forced full rebuild.
    /// </summary>
    private bool m_shouldRebuildOnLoad;

    public double LedHeight
    {
        get { return (double)this.GetValue(LedHeightProperty); }
        set { this.SetValue(LedHeightProperty, value); }
    }

    public double StepValue
    {
        get { return (double)this.GetValue(StepValueProperty); }
        set { this.SetValue(StepValueProperty, value); }
    }

    public int MinLedCount
    {
        get { return (int)this.GetValue(MinLedCountProperty); }
        set { this.SetValue(MinLedCountProperty, value); }
    }

    public int MaxLedCount
    {
        get { return (int)this.GetValue(MaxLedCountProperty); }
        set { this.SetValue(MaxLedCountProperty, value); }
    }

    public bool ShowClipLed
    {
        get { return (bool)this.GetValue(ShowClipLedProperty); }
        set { this.SetValue(ShowClipLedProperty, value); }
    }

    public bool IsClipping
    {
        get { return (bool)this.GetValue(IsClippingProperty); }
        set { this.SetValue(IsClippingProperty, value); }
    }

    public bool UseDynamicMinimum
    {
        get { return (bool)this.GetValue(UseDynamicMinimumProperty); }
        set { this.SetValue(UseDynamicMinimumProperty, value); }
    }

    public bool ShowSignalPresenceLed
    {
        get { return (bool)this.GetValue(ShowSignalPresenceLedProperty); }
        set { this.SetValue(ShowSignalPresenceLedProperty, value); }
    }

    public bool IsSignalPresent
    {
        get { return (bool)this.GetValue(IsSignalPresentProperty); }
        set { this.SetValue(IsSignalPresentProperty, value); }
    }

    public double WarningThreshold
    {
        get { return (double)this.GetValue(WarningThresholdProperty); }
        set { this.SetValue(WarningThresholdProperty, value); }
    }

    public Brush NormalBrush
    {
        get { return (Brush)this.GetValue(NormalBrushProperty); }
        set { this.SetValue(NormalBrushProperty, value); }
    }

    public Brush ClipBrush
    {
        get { return (Brush)this.GetValue(ClipBrushProperty); }
        set { this.SetValue(ClipBrushProperty, value); }
    }

    public Brush WariningBrush
    {
        get { return (Brush)this.GetValue(WariningBrushProperty); }
        set { this.SetValue(WariningBrushProperty, value); }
    }

    /// <summary>
    /// Top-to-bottom LED list. Index 0 is the clip LED when ShowClipLed is set, and the last item
    /// is the signal-presence LED when ShowSignalPresenceLed is set.
    /// </summary>
    public BindableCollection<MeterLed> LedsCollection { get; private set; }

    static LedsMeter()
    {
        LedHeightProperty = DependencyProperty.Register("LedHeight", typeof(double), typeof(LedsMeter), new FrameworkPropertyMetadata(15.0, LedsMeter.onLedHeightChanged));
        StepValueProperty = DependencyProperty.Register("StepValue", typeof(double), typeof(LedsMeter), new FrameworkPropertyMetadata(double.MinValue, new PropertyChangedCallback(LedsMeter.onStepValueChanged)));
        MaxLedCountProperty = DependencyProperty.Register("MaxLedCount", typeof(int), typeof(LedsMeter), new FrameworkPropertyMetadata(int.MaxValue, new PropertyChangedCallback(LedsMeter.onMaxLedCountChanged)));
        MinLedCountProperty = DependencyProperty.Register("MinLedCount", typeof(int), typeof(LedsMeter), new FrameworkPropertyMetadata(int.MinValue, new PropertyChangedCallback(LedsMeter.onMinLedCountChanged)));
        WarningThresholdProperty = DependencyProperty.Register("WarningThreshold", typeof(double), typeof(LedsMeter), new FrameworkPropertyMetadata(double.MaxValue, new PropertyChangedCallback(LedsMeter.onWarningThresholdChanged)));
        ShowClipLedProperty = DependencyProperty.Register("ShowClipLed", typeof(bool), typeof(LedsMeter), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(LedsMeter.onShowClipLedChanged)));
        IsClippingProperty = DependencyProperty.Register("IsClipping", typeof(bool), typeof(LedsMeter), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(LedsMeter.onIsClippingChanged)));
        UseDynamicMinimumProperty = DependencyProperty.Register("UseDynamicMinimum", typeof(bool), typeof(LedsMeter), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(LedsMeter.onUseDynamicMinimumChanged)));
        ShowSignalPresenceLedProperty = DependencyProperty.Register("ShowSignalPresenceLed", typeof(bool), typeof(LedsMeter), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(LedsMeter.onShowSignalPresenceLedChanged)));
        IsSignalPresentProperty = DependencyProperty.Register("IsSignalPresent", typeof(bool), typeof(LedsMeter), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(LedsMeter.onIsSignalPresentChanged)));
        NormalBrushProperty = DependencyProperty.Register("NormalBrush", typeof(Brush), typeof(LedsMeter), new FrameworkPropertyMetadata(Brushes.Aquamarine, new PropertyChangedCallback(LedsMeter.onNormalBrushChanged)));
        WariningBrushProperty = DependencyProperty.Register("WariningBrush", typeof(Brush), typeof(LedsMeter), new FrameworkPropertyMetadata(Brushes.Orange, new PropertyChangedCallback(LedsMeter.onWariningBrushChanged)));
        ClipBrushProperty = DependencyProperty.Register("ClipBrush", typeof(Brush), typeof(LedsMeter), new FrameworkPropertyMetadata(Brushes.Red, new PropertyChangedCallback(LedsMeter.onClipBrushChanged)));
        // Makes the control look up its default style under its own type rather than under
        // RangeBase's.
        FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(LedsMeter), new FrameworkPropertyMetadata(typeof(LedsMeter)));
    }

    public LedsMeter()
    {
        this.LedsCollection = new BindableCollection<MeterLed>();
        // Makes the first Loaded event build the LEDs, because rebuilds requested before loading
        // only set this flag.
        this.m_shouldRebuildOnLoad = true;
        this.Loaded += this.LedsMeter_Loaded;
        this.Unloaded += this.LedsMeter_Unloaded;
    }

    private void LedsMeter_Unloaded(object sender, RoutedEventArgs e)
    {
        // After unloading, a reload does not rebuild unless some rebuild was requested while the
        // control was unloaded.
        this.m_shouldRebuildOnLoad = false;
    }

    private void LedsMeter_Loaded(object sender, RoutedEventArgs e)
    {
        if (this.m_shouldRebuildOnLoad)
        {
            this.rebuildLeds(true);
            this.m_shouldRebuildOnLoad = false;
        }
    }

    /// <summary>
    /// Each static callback below casts the sender back to LedsMeter and passes the old and new
    /// values to the matching virtual instance handler, which a subclass can override.
    /// </summary>
    private static void onClipBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((LedsMeter)d).OnClipBrushChanged((Brush)e.OldValue, (Brush)e.NewValue);
    }

    private static void onIsClippingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((LedsMeter)d).OnIsClippingChanged((bool)e.OldValue, (bool)e.NewValue);
    }

    private static void onIsSignalPresentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((LedsMeter)d).OnIsSignalPresentChanged((bool)e.OldValue, (bool)e.NewValue);
    }

    private static void onLedHeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((LedsMeter)d).OnLedHeightChanged((double)e.OldValue, (double)e.NewValue);
    }

    private static void onMaxLedCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((LedsMeter)d).OnMaxLedCountChanged((int)e.OldValue, (int)e.NewValue);
    }

    private static void onMinLedCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((LedsMeter)d).OnMinLedCountChanged((int)e.OldValue, (int)e.NewValue);
    }

    private static void onNormalBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((LedsMeter)d).OnNormalBrushChanged((Brush)e.OldValue, (Brush)e.NewValue);
    }

    private static void onShowClipLedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((LedsMeter)d).OnShowClipLedChanged((bool)e.OldValue, (bool)e.NewValue);
    }

    private static void onShowSignalPresenceLedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((LedsMeter)d).OnShowSignalPresenceLedChanged((bool)e.OldValue, (bool)e.NewValue);
    }

    private static void onStepValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((LedsMeter)d).OnStepValueChanged((double)e.OldValue, (double)e.NewValue);
    }

    private static void onUseDynamicMinimumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((LedsMeter)d).OnUseDynamicMinimumChanged((bool)e.OldValue, (bool)e.NewValue);
    }

    private static void onWariningBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((LedsMeter)d).OnWariningBrushChanged((Brush)e.OldValue, (Brush)e.NewValue);
    }

    private static void onWarningThresholdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((LedsMeter)d).OnWarningThresholdChanged((double)e.OldValue, (double)e.NewValue);
    }

    private void rebuildClipLed(MeterLed clipLed)
    {
        // The clip LED ignores thresholds. IsClipping is mapped to double.MaxValue or
        // double.MinValue and passed to the same UpdateIsEnabled call that the value LEDs use.
        clipLed.Threshold = 0.0;
        clipLed.Background = this.ClipBrush;
        clipLed.Type = MeterLed.LedType.Clip;
        clipLed.UpdateIsEnabled(this.IsClipping ? double.MaxValue : double.MinValue);
    }

    /// <summary>
    /// Full rebuild: recreates all LEDs when the count derived from the height differs from the
    /// current one, and always when force is true.
    /// </summary>
    private void rebuildLeds(bool force)
    {
        if (this.m_isRebuilding)
        {
            // Deferred; rebuildWhatIsNeeded runs it after the current rebuild finishes.
            this.m_requestRebuildFull = true;
            return;
        }
        try
        {
            this.m_isRebuilding = true;

            // ActualHeight is not usable before load, so the request is kept for LedsMeter_Loaded.
            // This early return skips rebuildWhatIsNeeded, and so does the unchanged-count return
            // below, so pending requests wait for the next rebuild that completes.
            if (!this.IsLoaded)
            {
                this.m_shouldRebuildOnLoad = true;
                return;
            }

            // The clip and signal-presence LEDs are part of this count. Example: ActualHeight 310
            // and LedHeight 15 give 20 after truncation, which leaves 18 value LEDs when both
            // extra LEDs are shown.
            int totalLedCount = (int)(this.ActualHeight / this.LedHeight);

            if (totalLedCount > this.MaxLedCount)
                totalLedCount = this.MaxLedCount;
            else if (totalLedCount < this.MinLedCount)
                totalLedCount = this.MinLedCount;

            // A height change that leaves the count the same keeps the existing LEDs.
            if (!force && totalLedCount == this.LedsCollection.Count)
                return;

            // Removal runs with notifications off, so bound views see one change from AddRange
            // instead of seeing an empty list first.
            this.LedsCollection.IsNotifying = false;
            this.LedsCollection.RemoveRange(this.LedsCollection.ToList());
            this.LedsCollection.IsNotifying = true;
            this.LedsCollection.AddRange(this.GenerateLeds(totalLedCount));
            // The upper index bound must follow the new count. m_minValueIndex depends only on
            // ShowClipLed and is not recomputed here.
            this.updateMaxValueIndex();
        }
        catch (Exception e)
        {
            // Logged and rethrown. The finally block still clears the flag, so later rebuilds are
            // not blocked.
            Console.WriteLine(e);
            throw;
        }
        finally
        {
            this.m_isRebuilding = false;
        }

        // Replays any rebuild deferred while this one ran, such as the soft rebuild queued when
        // GenerateLeds sets Minimum.
        this.rebuildWhatIsNeeded();
    }

    /// <summary>
    /// Sets one value LED's threshold, brush and type. The LED that crosses WarningThreshold (the
    /// previous threshold above it, its own below it) gets WarningThreshold itself as its
    /// threshold. Example: Maximum 0, step 10 and WarningThreshold -15 give Warning -10, Warning
    /// -15, then Normal -30, -40 and so on.
    /// </summary>
    private void rebuildLeds(MeterLed led, double threshold, bool previousFillWarning)
    {
        var wThreshold = this.WarningThreshold;
        if (threshold < wThreshold)
        {
            if (previousFillWarning)
            {
                led.Threshold = threshold;
                led.Background = this.NormalBrush;
                led.Type = MeterLed.LedType.Normal;
            }
            else
            {
                led.Threshold = wThreshold;
                led.Background = this.WariningBrush;
                led.Type = MeterLed.LedType.Warning;
            }
        }
        else
        {
            led.Threshold = threshold;
            led.Background = this.WariningBrush;
            led.Type = MeterLed.LedType.Warning;
        }

        // Brings the LED's lit state in line with the current Value at once.
        led.UpdateIsEnabled(this.Value);
    }

    /// <summary>
    /// Soft rebuild: keeps the LED objects and their count, and recomputes each LED's role with the
    /// same layout rules as GenerateLeds.
    /// </summary>
    private void rebuildLedsSoft()
    {
        if (this.m_isRebuilding)
        {
            this.m_requestRebuildSoft = true;
            return;
        }

        try
        {
            this.m_isRebuilding = true;

            if (!this.IsLoaded)
            {
                this.m_shouldRebuildOnLoad = true;
                return;
            }

            // Nothing has been generated yet, and the first full rebuild lays out the LEDs itself.
            if (this.LedsCollection.Count == 0)
                return;

            int startIndex = 0;

            // The LED count is fixed here. Turning ShowClipLed on therefore converts the current
            // top LED into the clip LED and leaves one fewer value LED.
            if (this.ShowClipLed)
            {
                var clipLed = this.LedsCollection[startIndex];
                this.rebuildClipLed(clipLed);
                startIndex = 1;
            }

            var totalCount = this.LedsCollection.Count;
            var shouldShowSignalPresence = this.ShowSignalPresenceLed;
            // totalCount becomes the exclusive end of the value LEDs and also the index of the
            // signal-presence LED.
            if (shouldShowSignalPresence)
                totalCount--;

            double stepValue;
            if (this.UseDynamicMinimum)
            {
                // Example: Maximum 0, StepValue 3 and 20 value LEDs set Minimum to -60. Setting
                // Minimum re-enters through OnMinimumChanged, which only queues a soft rebuild
                // because m_isRebuilding is set.
                stepValue = this.StepValue;
                var totalForInterval = stepValue * (totalCount - startIndex);
                this.Minimum = this.Maximum - totalForInterval;
            }
            else
            {
                // The fixed range is split evenly, so Maximum 0 and Minimum -60 over 6 value LEDs
                // give a step of 10. With no value LEDs the loop never runs, so the step goes
                // unused.
                var totalForInterval = this.Maximum - this.Minimum;
                stepValue = totalForInterval / (totalCount - startIndex);
            }

            double threshold = this.Maximum;
            for (int i = startIndex; i < totalCount; i++)
            {
                // Whether the LED above, or Maximum for the first LED, already lies at or below
                // WarningThreshold. rebuildLeds uses this to find the LED that crosses the
                // threshold.
                bool previousFillWarning = threshold <= this.WarningThreshold;

                threshold -= stepValue;
                if (threshold < this.Minimum)
                    threshold = this.Minimum;

                this.rebuildLeds(this.LedsCollection[i], threshold, previousFillWarning);
            }

            if (shouldShowSignalPresence)
            {
                var presenceLed = this.LedsCollection[totalCount];
                this.rebuildSignalPresenceLed(presenceLed);
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            throw;
        }
        finally
        {
            this.m_isRebuilding = false;
        }

        this.rebuildWhatIsNeeded();
    }

    private void rebuildSignalPresenceLed(MeterLed signalLed)
    {
        // Like the clip LED, this one is lit from IsSignalPresent through the extreme values, not
        // from Value.
        signalLed.Threshold = 0.0;
        signalLed.Background = this.NormalBrush;
        signalLed.Type = MeterLed.LedType.SignalPresence;
        signalLed.UpdateIsEnabled(this.IsSignalPresent ? double.MaxValue : double.MinValue);
    }

    /// <summary>
    /// A full request wins and drops a pending soft one, because generating new LEDs lays all of
    /// them out anyway. The rebuild called here ends by calling this method again, so requests
    /// queued in the meantime are also served.
    /// </summary>
    private void rebuildWhatIsNeeded()
    {
        if (this.m_requestRebuildFull)
        {
            this.m_requestRebuildFull = false;
            this.m_requestRebuildSoft = false;
            this.rebuildLeds(true);
        }
        else if (this.m_requestRebuildSoft)
        {
            this.m_requestRebuildSoft = false;
            this.rebuildLedsSoft();
        }
    }

    private void updateMaxValueIndex()
    {
        // Index of the last value LED: the final item, or the one before it when a signal-presence
        // LED takes the end slot.
        this.m_maxValueIndex = this.LedsCollection.Count - 1;

        if (this.ShowSignalPresenceLed)
            this.m_maxValueIndex--;
    }

    private void updateMinValueIndex()
    {
        // Only called when ShowClipLed changes, so it keeps its default of 0 until then.
        this.m_minValueIndex = this.ShowClipLed ? 1 : 0;
    }

    /// <summary>
    /// Builds totalLeds new LEDs in top-to-bottom order, taking the clip and signal-presence LEDs
    /// out of the count first. Thresholds fall from Maximum by one step per LED, using the same
    /// rules as rebuildLedsSoft. With UseDynamicMinimum it also sets Minimum.
    /// </summary>
    protected virtual HashSet<MeterLed> GenerateLeds(int totalLeds)
    {
        var leds = new HashSet<MeterLed>();
        if (this.ShowClipLed)
        {
            var clipLed = new MeterLed();
            this.rebuildClipLed(clipLed);
            leds.Add(clipLed);
            totalLeds--;
        }

        var shouldShowSignalPresence = this.ShowSignalPresenceLed;
        if (shouldShowSignalPresence)
            totalLeds--;

        double stepValue;
        if (this.UseDynamicMinimum)
        {
            stepValue = this.StepValue;
            var totalForInterval = stepValue * totalLeds;
            this.Minimum = this.Maximum - totalForInterval;
        }
        else
        {
            var totalForInterval = this.Maximum - this.Minimum;
            stepValue = totalForInterval / totalLeds;
        }

        var threshold = this.Maximum;
        for (int i = 0; i < totalLeds; i++)
        {
            var led = new MeterLed();
            bool previousFillWarning = threshold <= this.WarningThreshold;

            threshold -= stepValue;
            if (threshold < this.Minimum)
                threshold = this.Minimum;

            this.rebuildLeds(led, threshold, previousFillWarning);
            leds.Add(led);
        }

        if (shouldShowSignalPresence)
        {
            var presenceLed = new MeterLed();
            this.rebuildSignalPresenceLed(presenceLed);
            leds.Add(presenceLed);
        }

        return leds;
    }

    /// <summary>
    /// Only the first LED can be the clip LED, and its brush is swapped in place without a rebuild.
    /// </summary>
    protected virtual void OnClipBrushChanged(Brush oldBrush, Brush newBrush)
    {
        if (!this.ShowClipLed)
            return;

        var clipLed = this.LedsCollection.FirstOrDefault();
        if (clipLed is null)
            return;

        clipLed.Background = newBrush;
    }

    protected virtual void OnIsClippingChanged(bool oldValue, bool newValue)
    {
        this.UpdateClippingLed(newValue);
    }

    protected virtual void OnIsSignalPresentChanged(bool oldValue, bool newValue)
    {
        this.UpdateSignalPresenceLed(newValue);
    }

    /// <summary>
    /// A new LED height can change the LED count, so a non-forced full rebuild runs; it does
    /// nothing if the count comes out the same. The count limits below are handled the same way.
    /// </summary>
    protected virtual void OnLedHeightChanged(double oldValue, double newValue)
    {
        this.rebuildLeds(false);
    }

    /// <summary>
    /// A range change keeps the count and only moves thresholds, so a soft rebuild is enough.
    /// </summary>
    protected override void OnMaximumChanged(double oldMaximum, double newMaximum)
    {
        base.OnMaximumChanged(oldMaximum, newMaximum);
        this.rebuildLedsSoft();
    }

    protected virtual void OnMaxLedCountChanged(int oldValue, int newValue)
    {
        this.rebuildLeds(false);
    }

    protected override void OnMinimumChanged(double oldMinimum, double newMinimum)
    {
        base.OnMinimumChanged(oldMinimum, newMinimum);
        this.rebuildLedsSoft();
    }

    protected virtual void OnMinLedCountChanged(int oldValue, int newValue)
    {
        this.rebuildLeds(false);
    }

    protected virtual void OnNormalBrushChanged(Brush oldBrush, Brush newBrush)
    {
        // Only Normal LEDs are repainted; Warning LEDs keep WariningBrush.
        foreach (var led in this.LedsCollection.Where(x => x.Type == MeterLed.LedType.Normal))
            led.Background = newBrush;
    }

    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);
        // A resize may change how many LEDs fit.
        if (e.Property == FrameworkElement.ActualHeightProperty)
        {
            this.rebuildLeds(false);
        }
        else if (e.Property == UIElement.IsVisibleProperty)
        {
            // The update methods do nothing while the control is hidden, so a visibility change
            // brings every LED back in line with the current state.
            this.UpdateClippingLed(this.IsClipping);
            this.UpdateValueLeds(this.Value);
            this.UpdateSignalPresenceLed(this.IsSignalPresent);
        }
    }

    protected virtual void OnShowClipLedChanged(bool oldValue, bool newValue)
    {
        this.rebuildLedsSoft();
        // Runs after the soft rebuild, so the value-LED range that UpdateValueLeds walks starts at
        // 1 while the clip LED is on.
        this.updateMinValueIndex();
    }

    protected virtual void OnShowSignalPresenceLedChanged(bool oldValue, bool newValue)
    {
        this.rebuildLedsSoft();
        // Refreshes the last value index so that UpdateValueLeds stops before the signal-presence
        // slot when it is shown.
        this.updateMaxValueIndex();
    }

    protected virtual void OnStepValueChanged(double oldValue, double newValue)
    {
        this.rebuildLedsSoft();
    }

    protected virtual void OnUseDynamicMinimumChanged(bool oldValue, bool newValue)
    {
        this.rebuildLedsSoft();
    }

    protected override void OnValueChanged(double oldValue, double newValue)
    {
        // Value changes only switch LEDs on or off; thresholds stay as laid out.
        this.UpdateValueLeds(newValue);
    }

    protected virtual void OnWariningBrushChanged(Brush oldBrush, Brush newBrush)
    {
        foreach (var led in this.LedsCollection.Where(x => x.Type == MeterLed.LedType.Warning))
            led.Background = newBrush;
    }

    protected virtual void OnWarningThresholdChanged(double oldValue, double newValue)
    {
        this.rebuildLedsSoft();
    }

    protected virtual void UpdateClippingLed(bool value)
    {
        // Skipped while hidden, because the IsVisible handler replays it. The Type check below
        // leaves the first LED alone unless it is laid out as the clip LED.
        if (!this.IsVisible || !this.ShowClipLed)
            return;

        var first = this.LedsCollection.FirstOrDefault();
        if (first is null || first.Type != MeterLed.LedType.Clip)
            return;

        first.UpdateIsEnabled(value ? double.MaxValue : double.MinValue);
    }

    protected virtual void UpdateSignalPresenceLed(bool value)
    {
        if (!this.IsVisible || !this.ShowSignalPresenceLed)
            return;

        var last = this.LedsCollection.LastOrDefault();
        // Also returns when the LED already has the requested state, which avoids a redundant
        // update.
        if (last is null || last.IsEnabled == value || last.Type != MeterLed.LedType.SignalPresence)
            return;

        last.UpdateIsEnabled(value ? double.MaxValue : double.MinValue);
    }

    protected virtual void UpdateValueLeds(double value)
    {
        // Hidden meters, and meters with no LEDs yet, skip the update.
        if (!this.IsVisible || this.LedsCollection.Count == 0)
            return;

        // Each value LED in the inclusive index range decides its own lit state from the value
        // through UpdateIsEnabled.
        for (int i = this.m_minValueIndex; i <= this.m_maxValueIndex; i++)
            this.LedsCollection[i].UpdateIsEnabled(value);

        // For the Dxw version type, the presence LED is also lit whenever the lowest value LED, at
        // m_maxValueIndex, is lit.
        if (VersionHandler.Type is VersionType.Dxw)
            this.UpdateSignalPresenceLed(this.LedsCollection[this.m_maxValueIndex].IsEnabled || this.IsSignalPresent);
    }
}
