/*
 * Extends a fader with a movable inner range, OverriddenMinimum to OverriddenMaximum, that sits
 * inside Minimum to Maximum and keeps the two inner limits at least MinimumOverriddenDistance
 * apart, while Value is held inside that inner range. Each coerce callback reads the other
 * properties, and each change callback re-coerces its dependents, so a change to any bound spreads
 * to the rest. Extra template tracks give the two limits their own thumbs. OnThumbDragDelta sends
 * each thumb's drag to the property it moves. Size and width settings of the main thumb are copied
 * to the extra thumbs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DalroVio.Controls.Helpers;
using DalroVio.Generic;

namespace DalroVio.Controls
{
    [TemplatePart(Name = PART_TRACK_MIN, Type = typeof(Track))]
    [TemplatePart(Name = PART_TRACK_MAX, Type = typeof(Track))]
    [TemplatePart(Name = PART_TRACK_BACKGROUND, Type = typeof(Track))]
    public class LimitedFader : Fader
    {
        /// <summary>
        /// Template part names; the control template must use these exact names for the extra
        /// tracks to be found.
        /// </summary>
        private const string PART_TRACK_MIN = "PART_Track_Min";
        private const string PART_TRACK_MAX = "PART_Track_Max";
        private const string PART_TRACK_BACKGROUND = "PART_Track_Background";

        public static readonly DependencyProperty OverriddenMaximumProperty;
        public static readonly DependencyProperty OverriddenMinimumProperty;
        public static readonly DependencyProperty MinimumOverriddenDistanceProperty;
        public static readonly DependencyProperty AreLimitsEnabledProperty;
        public static readonly DependencyProperty ShowMaximumLimitProperty;


        /// <summary>
        /// Each track stays null when the template lacks that part, which is why every use below is
        /// null-checked.
        /// </summary>
        private Track m_maxTrack;
        private Track m_trackBackground;
        private Track m_minTrack;



        /// <summary>
        /// Least gap kept between OverriddenMinimum and OverriddenMaximum by their coercion and by
        /// thumb drags; Value coercion does not use it.
        /// </summary>
        public double MinimumOverriddenDistance
        {
            get => (double)GetValue(MinimumOverriddenDistanceProperty);
            set => SetValue(MinimumOverriddenDistanceProperty, value);
        }

        public double OverriddenMaximum
        {
            get => (double)GetValue(OverriddenMaximumProperty);
            set => SetValue(OverriddenMaximumProperty, value);
        }

        public double OverriddenMinimum
        {
            get => (double)GetValue(OverriddenMinimumProperty);
            set => SetValue(OverriddenMinimumProperty, value);
        }

        /// <summary>
        /// Only gates dragging of the limit thumbs in OnThumbDragDelta; the limit properties can
        /// still be set directly while it is false.
        /// </summary>
        public bool AreLimitsEnabled
        {
            get => (bool)GetValue(AreLimitsEnabledProperty);
            set => SetValue(AreLimitsEnabledProperty, value);
        }

        public bool ShowMaximumLimit
        {
            get => (bool)GetValue(ShowMaximumLimitProperty);
            set => SetValue(ShowMaximumLimitProperty, value);
        }


        /// <summary>
        /// Defaults of the two limits follow RangeBase's own Minimum and Maximum defaults, so an
        /// untouched control's inner range matches its outer range.
        /// </summary>
        static LimitedFader()
        {
            OverriddenMaximumProperty = DependencyProperty.Register(nameof(OverriddenMaximum),
                typeof(double),
                typeof(LimitedFader),
                new(RangeBase.MaximumProperty.DefaultMetadata.DefaultValue,
                    OnOverriddenMaximumChanged,
                    CoerceOverriddenMaximum));

            OverriddenMinimumProperty = DependencyProperty.Register(nameof(OverriddenMinimum),
                typeof(double),
                typeof(LimitedFader),
                new(RangeBase.MinimumProperty.DefaultMetadata.DefaultValue,
                    OnOverriddenMinimumChanged,
                    CoerceOverriddenMinimum));

            MinimumOverriddenDistanceProperty = DependencyProperty.Register(nameof(MinimumOverriddenDistance),
                typeof(double),
                typeof(LimitedFader),
                new PropertyMetadata(0.0, OnMinimumOverriddenDistanceChanged));

            AreLimitsEnabledProperty = DependencyProperty.Register(nameof(AreLimitsEnabled),
                typeof(bool),
                typeof(LimitedFader),
                new PropertyMetadata(true));

            ShowMaximumLimitProperty = DependencyProperty.Register(nameof(ShowMaximumLimit),
                typeof(bool),
                typeof(LimitedFader),
                new PropertyMetadata(true));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(LimitedFader), new FrameworkPropertyMetadata(typeof(LimitedFader)));
            // Value gets default 0.0, render invalidation, and OnCoerceValueProperty as its
            // coercion for this type, which clamps it to the inner range rather than only Minimum
            // and Maximum.
            ValueProperty.OverrideMetadata(typeof(LimitedFader),
                new FrameworkPropertyMetadata(0.0,
                    FrameworkPropertyMetadataOptions.AffectsRender,
                    null,
                    OnCoerceValueProperty));
        }

        /// <summary>
        /// Clamps a requested maximum to at least OverriddenMinimum plus the gap and at most
        /// Maximum. With OverriddenMinimum 20, gap 10 and Maximum 100, a request of 25 gives 30 and
        /// 120 gives 100. If the floor itself passes Maximum (OverriddenMinimum 95 gives floor
        /// 105), Maximum wins, so the gap can shrink.
        /// </summary>
        private static object CoerceOverriddenMaximum(DependencyObject d, object value)
        {
            var recipientSlider = (LimitedFader)d;
            double newMaximum = (double)value;
            double overriddenMinimum = recipientSlider.OverriddenMinimum + recipientSlider.MinimumOverriddenDistance;
            double maximumMaximum = recipientSlider.Maximum;

            if (newMaximum < overriddenMinimum)
                return overriddenMinimum > maximumMaximum ? maximumMaximum : overriddenMinimum;

            if (newMaximum > maximumMaximum)
                return maximumMaximum;

            // Snapping is applied only to values already inside the bounds, so a clamped result is
            // returned unsnapped.
            if (recipientSlider.IsSnapToTickEnabled)
                return DoubleChangeableValueCoercer.Coerce(newMaximum, recipientSlider.SmallChange);

            return value;
        }

        /// <summary>
        /// Mirror of CoerceOverriddenMaximum: the ceiling is OverriddenMaximum minus the gap, and
        /// Minimum wins when that ceiling falls below it.
        /// </summary>
        private static object CoerceOverriddenMinimum(DependencyObject d, object value)
        {
            var recipientSlider = (LimitedFader)d;
            double newMinimum = (double)value;
            double minimumMinimum = recipientSlider.Minimum;
            double overriddenMaximum = recipientSlider.OverriddenMaximum - recipientSlider.MinimumOverriddenDistance;

            if (newMinimum > overriddenMaximum)
                return overriddenMaximum < minimumMinimum ? minimumMinimum : overriddenMaximum;

            if (newMinimum < minimumMinimum)
                return minimumMinimum;

            if (recipientSlider.IsSnapToTickEnabled)
                return DoubleChangeableValueCoercer.Coerce(newMinimum, recipientSlider.SmallChange);

            return value;
        }

        /// <summary>
        /// The lower limit is checked first, so if the limits were ever crossed, OverriddenMinimum
        /// is the result.
        /// </summary>
        private static object OnCoerceValueProperty(DependencyObject d, object value)
        {
            var recipientSlider = (LimitedFader)d;
            var overriddenMinimum = (double)recipientSlider.OverriddenMinimum;
            var valueToCoerce = (double)value;

            if (valueToCoerce < overriddenMinimum)
                return overriddenMinimum;

            var overriddenMaximum = (double)recipientSlider.OverriddenMaximum;

            if (valueToCoerce > overriddenMaximum)
                return overriddenMaximum;

            if (recipientSlider.IsSnapToTickEnabled)
                return DoubleChangeableValueCoercer.Coerce(valueToCoerce, recipientSlider.SmallChange);

            return value;
        }
        /// <summary>
        /// Re-coerces all three dependents, because a new gap can push either limit, and Value runs
        /// first with the limits as they stand before this change.
        /// </summary>
        private static void OnMinimumOverriddenDistanceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)  /**< VP-2830 */
        {
            var recipientSlider = (LimitedFader)d;
            recipientSlider.CoerceValue(RangeBase.ValueProperty);    /**< Value needs CoerceValue */
            recipientSlider.CoerceValue(OverriddenMinimumProperty);        /**< Minimum CoerceValue */
            recipientSlider.CoerceValue(OverriddenMaximumProperty);     /**< Maximum CoerceValue */
        }

        /// <summary>
        /// Value and OverriddenMinimum both read OverriddenMaximum in their coercion, so they are
        /// re-evaluated before subclasses are notified.
        /// </summary>
        private static void OnOverriddenMaximumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var recipientSlider = (LimitedFader)d;
            recipientSlider.CoerceValue(RangeBase.ValueProperty);
            recipientSlider.CoerceValue(OverriddenMinimumProperty);
            recipientSlider.OnOverriddenMaximumChanged((double)e.OldValue, (double)e.NewValue);
        }

        private static void OnOverriddenMinimumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var recipientSlider = (LimitedFader)d;
            recipientSlider.CoerceValue(RangeBase.ValueProperty);
            recipientSlider.CoerceValue(OverriddenMaximumProperty);
            recipientSlider.OnOverriddenMinimumChanged((double)e.OldValue, (double)e.NewValue);
        }

        /// <summary>
        /// A new outer Maximum can leave OverriddenMaximum out of range; re-coercing it also
        /// triggers its own change callback if the value moves, which in turn re-coerces Value.
        /// </summary>
        protected override void OnMaximumChanged(double oldMaximum, double newMaximum)
        {
            base.OnMaximumChanged(oldMaximum, newMaximum);
            CoerceValue(OverriddenMaximumProperty);
        }

        protected override void OnMinimumChanged(double oldMinimum, double newMinimum)
        {
            base.OnMinimumChanged(oldMinimum, newMinimum);
            CoerceValue(OverriddenMinimumProperty);
        }


        /// <summary>
        /// Empty hooks that subclasses can override to react once the limit and its dependents have
        /// been re-coerced.
        /// </summary>
        protected virtual void OnOverriddenMaximumChanged(double oldValue, double newValue)
        {
        }

        protected virtual void OnOverriddenMinimumChanged(double oldValue, double newValue)
        {
        }

        /// <summary>
        /// Runs only for vertical orientation and only after the template has supplied the main
        /// track; it copies the main thumb's current Height and Width to every extra thumb present
        /// so all thumbs line up.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)  /**< VP-2834 styling dedicated to Vertical Orientation */
        {
            base.OnRenderSizeChanged(sizeInfo);
            if (m_track == null) { return; }
            if (Orientation != Orientation.Vertical) { return; }
            if (!sizeInfo.WidthChanged &&
                !sizeInfo.HeightChanged) { return; }


            if (m_maxTrack != null)
            {
                m_maxTrack.Thumb.Height = m_track.Thumb.Height;
                m_maxTrack.Thumb.Width = m_track.Thumb.Width;
            }

            if (m_minTrack != null)
            {
                m_minTrack.Thumb.Height = m_track.Thumb.Height;
                m_minTrack.Thumb.Width = m_track.Thumb.Width;
            }

            if (m_trackBackground != null)
            {
                m_trackBackground.Thumb.Height = m_track.Thumb.Height;
                m_trackBackground.Thumb.Width = m_track.Thumb.Width;
            }
        }

        /// <summary>
        /// Routes a drag by which thumb raised it; a limit drag that is non-finite, unchanged after
        /// snapping, or made while AreLimitsEnabled is false ends here with no call to the base
        /// handler.
        /// </summary>
        protected override void OnThumbDragDelta(DragDeltaEventArgs e)  /**< API override */
        {
            if (e.OriginalSource is Thumb thumb)
            {
                if (thumb == m_maxTrack?.Thumb)
                {
                    // ValueFromDistance turns the pixel movement into a value change on the
                    // track's scale, added to the limit's current value.
                    var newMaximum = OverriddenMaximum + m_maxTrack.ValueFromDistance(e.HorizontalChange, e.VerticalChange);

                    if (double.IsFinite(newMaximum) && AreLimitsEnabled)
                    {
                        var roundedMaximum = SliderHelper.SnapToTick(this, newMaximum);

                        if (roundedMaximum != OverriddenMaximum)
                        {
                            // Clamps in the same order as the coerce callback: floor at
                            // OverriddenMinimum plus gap, then cap at Maximum, then floor at
                            // Minimum. With Minimum 0, Maximum 100, OverriddenMinimum 20, gap 10
                            // and a snapped 25: Max(30,25)=30, Min(100,30)=30, Max(0,30)=30.
                            OverriddenMaximum = Math.Max(Minimum, Math.Min(Maximum, Math.Max(OverriddenMinimum + MinimumOverriddenDistance, roundedMaximum)));
                            return;
                        }
                    }
                }

                else if (thumb == m_minTrack?.Thumb)
                {
                    var newMinimum = OverriddenMinimum + m_minTrack.ValueFromDistance(e.HorizontalChange, e.VerticalChange);

                    if (double.IsFinite(newMinimum) && AreLimitsEnabled)
                    {
                        var roundedMinimum = SliderHelper.SnapToTick(this, newMinimum);

                        if (roundedMinimum != OverriddenMinimum)
                        {
                            // Same clamp for the lower thumb, with the cap at OverriddenMaximum
                            // minus the gap.
                            OverriddenMinimum = Math.Max(Minimum, Math.Min(Maximum, Math.Min(OverriddenMaximum - MinimumOverriddenDistance, roundedMinimum)));

                            return;
                        }
                    }
                }

                else if (thumb == m_track?.Thumb)
                {
                    var newValue = Value + m_track.ValueFromDistance(e.HorizontalChange, e.VerticalChange);

                    if (double.IsFinite(newValue))
                    {
                        var roundedValue = SliderHelper.SnapToTick(this, newValue);

                        if (roundedValue != Value)
                        {
                            // The main thumb is clamped to the inner range here, before the Value
                            // coercion runs as well.
                            Value = Math.Max(OverriddenMinimum, Math.Min(OverriddenMaximum, roundedValue));
                        }
                    }

                    // For the main thumb the base handler runs only when a tool tip placement is
                    // set, and it receives a zero change instead of e.
                    if (AutoToolTipPlacement != AutoToolTipPlacement.None)  
                    {
                        base.OnThumbDragDelta(new DragDeltaEventArgs(0.0, 0.0));
                    }
                }
                else
                {
                    // Any thumb that is none of the three known ones, and any non-thumb source, is
                    // left to the base handler unchanged.
                    base.OnThumbDragDelta(e);
                }
            }
            else
            {
                base.OnThumbDragDelta(e);
            }
        }

        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            // The base call comes first; m_track is read after it, and if it is null the width
            // copies below are skipped.
            base.OnApplyTemplate();

            m_maxTrack = base.GetTemplateChild(PART_TRACK_MAX) as Track;
            if (m_maxTrack != null && m_track != null)
            {
                // MaxWidth and MinWidth of the main thumb are copied to each extra thumb once per
                // template application; Height and Width are copied later in OnRenderSizeChanged.
                m_maxTrack.Thumb.MaxWidth = m_track.Thumb.MaxWidth;
                m_maxTrack.Thumb.MinWidth = m_track.Thumb.MinWidth;
            }

            m_minTrack = base.GetTemplateChild(PART_TRACK_MIN) as Track;

            if (m_minTrack != null && m_track != null)
            {
                m_minTrack.Thumb.MaxWidth = m_track.Thumb.MaxWidth;
                m_minTrack.Thumb.MinWidth = m_track.Thumb.MinWidth;
            }

            m_trackBackground = base.GetTemplateChild(PART_TRACK_BACKGROUND) as Track;

            if (m_trackBackground != null && m_track != null)
            {
                m_trackBackground.Thumb.MaxWidth = m_track.Thumb.MaxWidth;
                m_trackBackground.Thumb.MinWidth = m_track.Thumb.MinWidth;
            }
        }
    }
}
