using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using DalroVio.Controls.Helpers;
using DoubleUtil = DalroVio.Controls.Helpers.DoubleUtil;

namespace DalroVio.Controls {
	/// <summary>Slider control built on <see cref="AdvancedRangeBase"/>, modelled after <see cref="Slider"/>.</summary>
	[Localizability(LocalizationCategory.Ignore)]
	[DefaultEvent("ValueChanged")]
	[DefaultProperty("Value")]
	[TemplatePart(Name = TRACK_NAME, Type = typeof(Track))]
	public class AdvancedSlider :AdvancedRangeBase {
		private const string TRACK_NAME = "PART_Track";

		/// <summary>Identifies the <see cref="Delay"/> dependency property.</summary>
		public static readonly DependencyProperty DelayProperty;
		/// <summary>Identifies the <see cref="Interval"/> dependency property.</summary>
		public static readonly DependencyProperty IntervalProperty;
		/// <summary>Identifies the <see cref="IsDirectionReversed"/> dependency property.</summary>
		public static readonly DependencyProperty IsDirectionReversedProperty;
		/// <summary>Identifies the <see cref="Orientation"/> dependency property.</summary>
		public static readonly DependencyProperty OrientationProperty;
		/// <summary>Identifies the <see cref="AutoToolTipPlacement"/> dependency property.</summary>
		public static readonly DependencyProperty AutoToolTipPlacementProperty;
		/// <summary>Identifies the <see cref="AutoToolTipPrecision"/> dependency property.</summary>
		public static readonly DependencyProperty AutoToolTipPrecisionProperty;
		/// <summary>Identifies the <see cref="IsSnapToTickEnabled"/> dependency property.</summary>
		public static readonly DependencyProperty IsSnapToTickEnabledProperty;
		/// <summary>Identifies the <see cref="TickPlacement"/> dependency property.</summary>
		public static readonly DependencyProperty TickPlacementProperty;
		/// <summary>Identifies the <see cref="TickFrequency"/> dependency property.</summary>
		public static readonly DependencyProperty TickFrequencyProperty;
		/// <summary>Identifies the <see cref="IsMoveToPointEnabled"/> dependency property.</summary>
		public static readonly DependencyProperty IsMoveToPointEnabledProperty;
		/// <summary>Identifies the <see cref="Ticks"/> dependency property.</summary>
		public static readonly DependencyProperty TicksProperty;

		/// <summary>
		///     Gets or sets a value that indicates whether to tend a <see cref="AdvancedSlider"/> control's orientation to vertical or horizontal.
		/// </summary>
		/// <returns>
		///     One of the <see cref="Orientation"/> values. The default is <c>Orientation.Horizontal</c>.
		/// </returns>
		public Orientation Orientation {
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		/// <summary>
		///     Gets or sets a value indicating whether the slider moves from
		///     maximum to minimum along its axis.
		/// </summary>
		/// <returns>
		///     <c>true</c> if it moves from maximum to minimum; otherwise, <c>false</c>. 
		///     The default is <c>false</c>.
		/// </returns>
		[Bindable(true), Category("Appearance")]
		public bool IsDirectionReversed {
			get { return (bool)GetValue(IsDirectionReversedProperty); }
			set { SetValue(IsDirectionReversedProperty, value); }
		}

		/// <summary>
		///     Gets or sets the amount of time, in milliseconds, to elapse while the 
		///     <see cref="RepeatButton"/> in a template for a <see cref="AdvancedSlider"/> control 
		///     is clicked before the first automatic iteration occurs.
		/// </summary>
		/// <returns>
		///     The amount of time, in milliseconds, to elapse while the <see cref="RepeatButton"/> in a 
		///     template for a <see cref="AdvancedSlider"/> control is clicked before the first automatic 
		///     iteration occurs. 
		///     The default is the system keyboard delay.
		/// </returns>
		[Bindable(true), Category("Behavior")]
		public int Delay {
			get { return (int)GetValue(DelayProperty); }
			set { SetValue(DelayProperty, value); }
		}

		/// <summary>
		///     Gets or sets the amount of time, in milliseconds, between automatic responses 
		///     after the initial response to a repeat button click.
		/// </summary>
		/// <returns>
		///     The amount of time, in milliseconds, between automatic responses after the initial 
		///     response to a repeat button click. The default is the system keyboard speed.
		/// </returns>
		[Bindable(true), Category("Behavior")]
		public int Interval {
			get { return (int)GetValue(IntervalProperty); }
			set { SetValue(IntervalProperty, value); }
		}

		/// <summary>Gets or sets an enumeration value that specifies how to position a slider's tooltip.</summary>
		/// <returns>
		///     One of the <see cref="AutoToolTipPlacement"/> values. The default is <c>AutoToolTipPlacement.None</c>.
		/// </returns>
		/// <exception cref="ArgumentException">Is not one of the <see cref="AutoToolTipPlacement"/> values.</exception>
		[Bindable(true), Category("Behavior")]
		public AutoToolTipPlacement AutoToolTipPlacement {
			get { return (AutoToolTipPlacement)GetValue(AutoToolTipPlacementProperty); }
			set { SetValue(AutoToolTipPlacementProperty, value); }
		}

		/// <summary>Gets or sets the precision used in a slider's tooltip.</summary>
		/// <returns>
		///     The precision used in a slider's tooltip, which is the numbers of digits the displayed value will 
		///     have after the decimal point. The default is 0.
		/// </returns>
		/// <exception cref="ArgumentException">Specified precision is less than 0.</exception>
		[Bindable(true), Category("Appearance")]
		public int AutoToolTipPrecision {
			get { return (int)GetValue(AutoToolTipPrecisionProperty); }
			set { SetValue(AutoToolTipPrecisionProperty, value); }
		}

		/// <summary>
		///     Gets or sets a value indicating whether the slider automatically moves the thumb to the closest tick mark value.
		/// </summary>
		/// <returns>
		///     <c>true</c> if the slider moves the thumb to the closest tick mark; otherwise, false. The default is false.
		/// </returns>
		[Bindable(true), Category("Behavior")]
		public bool IsSnapToTickEnabled {
			get { return (bool)GetValue(IsSnapToTickEnabledProperty); }
			set { SetValue(IsSnapToTickEnabledProperty, value); }
		}

		/// <summary>Gets or sets the placement of the slider ticks.</summary>
		/// <returns>
		///     One of the <see cref="TickPlacement"/> values. The default is <c>TickPlacement.None</c>.
		/// </returns>
		/// <exception cref="ArgumentException">Is not one of the <see cref="TickPlacement"/> values.</exception>
		[Bindable(true), Category("Appearance")]
		public TickPlacement TickPlacement {
			get { return (TickPlacement)GetValue(TickPlacementProperty); }
			set { SetValue(TickPlacementProperty, value); }
		}

		/// <summary>
		///     Gets or sets a value that represents the interval between tick marks.
		/// </summary>
		/// <returns>
		///     The interval between tick marks. The default is 1.
		/// </returns>
		/// <exception cref="ArgumentException">Is not finite.</exception>
		[Bindable(true), Category("Appearance")]
		public double TickFrequency {
			get { return (double)GetValue(TickFrequencyProperty); }
			set { SetValue(TickFrequencyProperty, value); }
		}

		/// <summary>
		///     Gets or sets a collection of coordinates used with a <see cref="AdvancedSlider"/> control.
		/// </summary>
		/// <returns>
		///     A <see cref="DoubleCollection"/>.
		/// </returns>
		[Bindable(true), Category("Appearance")]
		public DoubleCollection Ticks {
			get { return (DoubleCollection)GetValue(TicksProperty); }
			set { SetValue(TicksProperty, value); }
		}

		/// <summary>
		///     Gets or sets a value indicating whether the thumb element will move to the mouse's
		///     position on a left button click on the track.
		/// </summary>
		/// <returns>
		///     <c>true</c> if the thumb moves to the user's mouse; otherwise, <c>false</c>. 
		///     The default is false.
		/// </returns>
		[Bindable(true), Category("Behavior")]
		public bool IsMoveToPointEnabled {
			get { return (bool)GetValue(IsMoveToPointEnabledProperty); }
			set { SetValue(IsMoveToPointEnabledProperty, value); }
		}

		internal Track Track { get; set; }
		private ToolTip m_autoToolTip;
		private object m_thumbOriginalToolTip;

		static AdvancedSlider() {
			// Delay and Interval share RepeatButton's property identifiers; their defaults come
			// from SliderHelper.
			DelayProperty = RepeatButton.DelayProperty.AddOwner(typeof(AdvancedSlider),
				new FrameworkPropertyMetadata(SliderHelper.GetKeyboardDelay()));
			IntervalProperty = RepeatButton.IntervalProperty.AddOwner(typeof(AdvancedSlider),
				new FrameworkPropertyMetadata(SliderHelper.GetKeyboardSpeed()));
			IsDirectionReversedProperty = DependencyProperty.Register("IsDirectionReversed", typeof(bool), typeof(AdvancedSlider), new FrameworkPropertyMetadata(false));
			OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(AdvancedSlider), new FrameworkPropertyMetadata(Orientation.Horizontal));
			// The validators run on every set, and a value they reject throws ArgumentException
			// instead of being stored.
			AutoToolTipPlacementProperty = DependencyProperty.Register("AutoToolTipPlacement", typeof(AutoToolTipPlacement), typeof(AdvancedSlider), new FrameworkPropertyMetadata(AutoToolTipPlacement.None), isValidAutoToolTipPlacement);
			AutoToolTipPrecisionProperty = DependencyProperty.Register("AutoToolTipPrecision", typeof(int), typeof(AdvancedSlider), new FrameworkPropertyMetadata(0), isValidAutoToolTipPrecision);
			IsSnapToTickEnabledProperty = DependencyProperty.Register("IsSnapToTickEnabled", typeof(bool), typeof(AdvancedSlider), new FrameworkPropertyMetadata(false));
			TickPlacementProperty = DependencyProperty.Register("TickPlacement", typeof(TickPlacement), typeof(AdvancedSlider), new FrameworkPropertyMetadata(TickPlacement.None), isValidTickPlacement);
			// Only NaN and infinities are rejected. Zero and negative frequencies are accepted and
			// turn off grid snapping and grid stepping.
			TickFrequencyProperty = DependencyProperty.Register("TickFrequency", typeof(double), typeof(AdvancedSlider), new FrameworkPropertyMetadata(1.0), isValidDoubleValue);
			IsMoveToPointEnabledProperty = DependencyProperty.Register("IsMoveToPointEnabled", typeof(bool), typeof(AdvancedSlider), new FrameworkPropertyMetadata(false));
			// This one DoubleCollection default is shared by every instance that does not set
			// Ticks.
			TicksProperty = DependencyProperty.Register("Ticks", typeof(DoubleCollection), typeof(AdvancedSlider), new FrameworkPropertyMetadata(new DoubleCollection()));

			initializeCommands();

			MinimumProperty.OverrideMetadata(typeof(AdvancedSlider),
				new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));
			MaximumProperty.OverrideMetadata(typeof(AdvancedSlider),
				new FrameworkPropertyMetadata(10.0, FrameworkPropertyMetadataOptions.AffectsMeasure));
			// Value binds two-way by default and is coerced into [Minimum, Maximum] by
			// OnCoerceValue.
			ValueProperty.OverrideMetadata(typeof(AdvancedSlider),
				new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.AffectsMeasure, null, new CoerceValueCallback(OnCoerceValueProperty)));

			EventManager.RegisterClassHandler(typeof(AdvancedSlider), Thumb.DragStartedEvent, new DragStartedEventHandler(OnThumbDragStarted));
			EventManager.RegisterClassHandler(typeof(AdvancedSlider), Thumb.DragDeltaEvent, new DragDeltaEventHandler(OnThumbDragDelta));
			EventManager.RegisterClassHandler(typeof(AdvancedSlider), Thumb.DragCompletedEvent, new DragCompletedEventHandler(OnThumbDragCompleted));
			// handledEventsToo is true, so the slider still takes focus when the thumb, the track
			// or the move-to-point handler has already handled the press.
			EventManager.RegisterClassHandler(typeof(AdvancedSlider), Mouse.MouseDownEvent, new MouseButtonEventHandler(_OnMouseLeftButtonDown), true);

			DefaultStyleKeyProperty.OverrideMetadata(typeof(AdvancedSlider), new FrameworkPropertyMetadata(typeof(AdvancedSlider)));
		}

		private static void OnIncreaseSmallCommand(object sender, ExecutedRoutedEventArgs e) {
			var slider = sender as AdvancedSlider;
			if (slider != null) slider.OnIncreaseSmall();
		}

		private static void OnDecreaseSmallCommand(object sender, ExecutedRoutedEventArgs e) {
			var slider = sender as AdvancedSlider;
			if (slider != null) slider.OnDecreaseSmall();
		}

		private static void OnMaximizeValueCommand(object sender, ExecutedRoutedEventArgs e) {
			var slider = sender as AdvancedSlider;
			if (slider != null) slider.OnMaximizeValue();
		}

		private static void OnMinimizeValueCommand(object sender, ExecutedRoutedEventArgs e) {
			var slider = sender as AdvancedSlider;
			if (slider != null) slider.OnMinimizeValue();
		}

		private static void OnIncreaseLargeCommand(object sender, ExecutedRoutedEventArgs e) {
			var slider = sender as AdvancedSlider;
			if (slider != null) slider.OnIncreaseLarge();
		}

		private static void OnDecreaseLargeCommand(object sender, ExecutedRoutedEventArgs e) {
			var slider = sender as AdvancedSlider;
			if (slider != null) slider.OnDecreaseLarge();
		}

		private static void OnThumbDragStarted(object sender, DragStartedEventArgs e) {
			var slider = sender as AdvancedSlider;
			if (slider != null) slider.OnThumbDragStarted(e);
		}

		private static void OnThumbDragDelta(object sender, DragDeltaEventArgs e) {
			var slider = sender as AdvancedSlider;
			if (slider != null) slider.OnThumbDragDelta(e);
		}

		private static void OnThumbDragCompleted(object sender, DragCompletedEventArgs e) {
			var slider = sender as AdvancedSlider;
			if (slider != null) slider.OnThumbDragCompleted(e);
		}

		private static void _OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			// Only left clicks move the focus to the slider
			if (e.ChangedButton != MouseButton.Left)
				return;

			var slider = (AdvancedSlider)sender;
			if (!slider.IsKeyboardFocusWithin) {
				// Handled is set only when focus actually moved; an earlier Handled state is kept
				// either way.
				e.Handled = slider.Focus() || e.Handled;
			}
		}

		/// <summary>
		/// Centres the tooltip on the thumb along the slider's axis and places it just outside the
		/// thumb on the chosen side. Example: a 10-wide thumb and a 40-wide popup give an x offset
		/// of (10 - 40) * 0.5 = -15 above a horizontal slider.
		/// </summary>
		private CustomPopupPlacement[] autoToolTipCustomPlacementCallback(Size popupSize, Size targetSize, Point offset) {
			switch (AutoToolTipPlacement) {
				case AutoToolTipPlacement.TopLeft:
					if (Orientation == Orientation.Horizontal) {
						var horPoint1 = new Point((targetSize.Width - popupSize.Width) * 0.5, -popupSize.Height);
						return new[] {
							new CustomPopupPlacement(horPoint1, PopupPrimaryAxis.Horizontal)
						};
					} else {
						var vertPoint1 = new Point(-popupSize.Width, (targetSize.Height - popupSize.Height) * 0.5);
						return new[] {
							new CustomPopupPlacement(vertPoint1, PopupPrimaryAxis.Vertical)
						};
					}
				case AutoToolTipPlacement.BottomRight: {
						if (Orientation == Orientation.Horizontal) {
							var horPoint1 = new Point((targetSize.Width - popupSize.Width) * 0.5, targetSize.Height);
							return new[] {
								new CustomPopupPlacement(horPoint1, PopupPrimaryAxis.Horizontal)
							};
						} else {
							var vertPoint1 = new Point(targetSize.Width, (targetSize.Height - popupSize.Height) * 0.5);
							return new[] {
								new CustomPopupPlacement(vertPoint1, PopupPrimaryAxis.Vertical)
							};

						}
					}
				default:
					// Any other placement yields no custom position.
					return new CustomPopupPlacement[] { };
			}
		}

		private string getAutoToolTipNumber() {
			// Clone so the precision is set on a private copy rather than on the culture's shared,
			// possibly read-only instance.
			var numberFormatInfo = (NumberFormatInfo)NumberFormatInfo.CurrentInfo.Clone();
			numberFormatInfo.NumberDecimalDigits = AutoToolTipPrecision;
			// "N" adds group separators. Example: precision 2 and a value of 1234.5 give
			// "1,234.50" in an en-US culture.
			return Value.ToString("N", numberFormatInfo);
		}

		private static void initializeCommands() {
			CommandManager.RegisterClassCommandBinding(typeof(AdvancedSlider), new CommandBinding(Slider.IncreaseLarge, OnIncreaseLargeCommand));
			CommandManager.RegisterClassCommandBinding(typeof(AdvancedSlider), new CommandBinding(Slider.DecreaseLarge, OnDecreaseLargeCommand));
			CommandManager.RegisterClassCommandBinding(typeof(AdvancedSlider), new CommandBinding(Slider.IncreaseSmall, OnIncreaseSmallCommand));
			CommandManager.RegisterClassCommandBinding(typeof(AdvancedSlider), new CommandBinding(Slider.DecreaseSmall, OnDecreaseSmallCommand));
			CommandManager.RegisterClassCommandBinding(typeof(AdvancedSlider), new CommandBinding(Slider.MaximizeValue, OnMaximizeValueCommand));
			CommandManager.RegisterClassCommandBinding(typeof(AdvancedSlider), new CommandBinding(Slider.MinimizeValue, OnMinimizeValueCommand));
		}

		private static bool isValidAutoToolTipPlacement(object o) {
			var value = (AutoToolTipPlacement)o;
			return value == AutoToolTipPlacement.None
				|| value == AutoToolTipPlacement.TopLeft
				|| value == AutoToolTipPlacement.BottomRight;
		}

		private static bool isValidAutoToolTipPrecision(object o) {
			return (int)o >= 0;
		}

		private static bool isValidDoubleValue(object value) {
			var d = (double)value;
			return !(double.IsNaN(d) || double.IsInfinity(d));
		}

		private static bool isValidTickPlacement(object o) {
			var value = (TickPlacement)o;
			return value == TickPlacement.None
				|| value == TickPlacement.Both
				|| value == TickPlacement.TopLeft
				|| value == TickPlacement.BottomRight;
		}

		/// <summary>
		/// Steps the converted value by a signed amount; a zero amount does nothing. If snapping
		/// pulls the stepped value back onto the current one, the step is widened to the next tick
		/// in that direction, so small changes never get stuck between ticks.
		/// </summary>
		private void moveToNextTick(double direction) {
			if (direction == 0)
				return;

			var value = ConvertedValue;
			// Clamp first, then snap, so a step past either end lands on that end or on the
			// nearest tick inside the range.
			var next = snapToTick(Math.Max(ConvertedMinimum, Math.Min(ConvertedMaximum, value + direction)));
			var goToNext = direction > 0;
			// Search for the next tick only when snapping undid the step and the value is not
			// already at the end it is moving toward. At that end there is nothing further to
			// reach.
			if (next == value && (!goToNext || value != ConvertedMaximum) && (goToNext || value != ConvertedMinimum)) {
				var ticks = Ticks;
				if (ticks != null && ticks.Count > 0) {
					for (var i = 0; i < ticks.Count; ++i) {
						var tick = ApplyMath(ticks[i]);
						// Ticks need not be sorted: the tick closest to the value on the moving
						// side is kept. The comparison with value lets the first tick beyond it
						// replace the undone step as the starting candidate.
						if (goToNext && DoubleUtil.GreaterThan(tick, value) && (DoubleUtil.LessThan(tick, next) || next == value))
							next = tick;
						else if (!goToNext && DoubleUtil.LessThan(tick, value) && (DoubleUtil.GreaterThan(tick, next) || next == value))
							next = tick;
					}
				} else if (DoubleUtil.GreaterThan(TickFrequency, 0.0)) {
					// Grid index of the current value, counted from Minimum in unconverted units.
					// Example: Minimum 0, TickFrequency 2, value 4, small change 0.5: 4.5 snaps
					// back to 4, so index round(4 / 2) = 2 becomes 3, giving 6.
					var tickNumber = Math.Round((ReverseMath(value) - Minimum) / TickFrequency);
					if (goToNext)
						++tickNumber;
					else
						--tickNumber;
					// Not capped at Maximum here; the clamp below limits the result.
					next = ApplyMath(Minimum + tickNumber * TickFrequency);
				}
			}
			// Assigns only on a real change, so a step at either end leaves ConvertedValue
			// untouched.
			if (next != value)
				ConvertedValue = ClampConvertedValue(next);
		}

		private static object OnCoerceValueProperty(DependencyObject d, object basevalue) {
			return ((AdvancedSlider)d).OnCoerceValue((double)basevalue);
		}

		/// <summary>
		/// Returns the value unchanged when snapping is off. Otherwise picks the nearer of the
		/// closest tick below and the closest tick above. ConvertedMinimum and ConvertedMaximum act
		/// as implicit ticks at the ends, and a value exactly halfway goes to the upper one.
		/// </summary>
		private double snapToTick(double value) {
			if (!IsSnapToTickEnabled)
				return value;

			var minimum = ConvertedMinimum;
			var maximum = ConvertedMaximum;
			var ticks = Ticks;
			// An explicit Ticks collection takes precedence over TickFrequency. With no ticks and
			// a TickFrequency of zero or less, the range ends are the only snap targets.
			if (ticks != null && ticks.Count > 0) {
				for (var i = 0; i < ticks.Count; ++i) {
					var tick = ApplyMath(ticks[i]);
					// A value already on a tick is returned as given, not replaced by the tick's
					// own value.
					if (DoubleUtil.AreClose(tick, value))
						return value;
					// Ticks outside the converted range never narrow the bounds, since a tick must
					// lie strictly inside the current minimum and maximum to count.
					if (DoubleUtil.LessThan(tick, value) && DoubleUtil.GreaterThan(tick, minimum))
						minimum = tick;
					else if (DoubleUtil.GreaterThan(tick, value) && DoubleUtil.LessThan(tick, maximum))
						maximum = tick;
				}
			} else if (DoubleUtil.GreaterThan(TickFrequency, 0.0)) {
				// Nearest grid point to the value. Math.Round rounds halves to even, but the
				// midpoint test below still picks the nearer tick.
				minimum = ApplyMath(Minimum + Math.Round((ReverseMath(value) - Minimum) / TickFrequency) * TickFrequency);
				// The next grid point up, capped at Maximum so the end is a snap target too.
				// Example: Minimum 0, Maximum 10, TickFrequency 3, value 9.8: 9 and 10 bracket it,
				// the midpoint is 9.5, so 10 is chosen.
				maximum = ApplyMath(Math.Min(Maximum, ReverseMath(minimum) + TickFrequency));
			}
			value = DoubleUtil.GreaterThanOrClose(value, (minimum + maximum) * 0.5) ? maximum : minimum;
			return value;
		}

		/// <summary>
		/// Drag and click values can fall outside the range, so the snapped result is clamped
		/// before it is stored. An unchanged result is not reassigned.
		/// </summary>
		private void updateConvertedValue(double value) {
			var snapped = this.snapToTick(value);
			if (snapped != ConvertedValue)
				ConvertedValue = ClampConvertedValue(snapped);
		}

		/// <summary>
		///     Limits the given converted value to the range between
		///     <see cref="ConvertedMinimum"/> and <see cref="ConvertedMaximum"/>.
		/// </summary>
		/// <param name="value">The converted value.</param>
		/// <returns>The clamped converted value.</returns>
		protected virtual double ClampConvertedValue(double value) {
			// Works in converted units; OnCoerceValue separately limits Value in unconverted
			// units.
			return Math.Max(ConvertedMinimum, Math.Min(ConvertedMaximum, value));
		}

		/// <summary>
		///     Coerces the Value to lie between Minimum and Maximum.
		/// </summary>
		/// <param name="value">The value to coerce.</param>
		/// <returns>The coerced value.</returns>
		protected virtual double OnCoerceValue(double value) {
			var minimum = Minimum;
			if (value < minimum)
				return minimum;
			var maximum = Maximum;
			if (value > maximum)
				return maximum;
			return value;
		}

		/// <summary>
		///     When overridden in a derived class, returns <see cref="AutomationPeer"/> 
		///     implementations for the <see cref="AdvancedSlider"/> control.
		/// </summary>
		/// <returns>
		///     The <see cref="AutomationPeer"/> that is created for <see cref="AdvancedSlider"/>.
		///     We use the derived <see cref="AdvancedSliderAutomationPeer"/>.
		/// </returns>
		protected override AutomationPeer OnCreateAutomationPeer() {
			return new AdvancedSliderAutomationPeer(this);
		}

		/// <summary>
		///     Decreases the Slider's Value by the <see cref="ConvertedLargeChange"/> value.
		/// </summary>
		protected virtual void OnDecreaseLarge() {
			// Large changes go through the same tick-aware stepping as small ones.
			moveToNextTick(-ConvertedLargeChange);
		}

		/// <summary>
		///     Decreases the Slider's Value by the <see cref="ConvertedSmallChange"/> value.
		/// </summary>
		protected virtual void OnDecreaseSmall() {
			moveToNextTick(-ConvertedSmallChange);
		}

		/// <summary>
		///     Increases the Slider's Value by the <see cref="ConvertedLargeChange"/> value.
		/// </summary>
		protected virtual void OnIncreaseLarge() {
			moveToNextTick(ConvertedLargeChange);
		}

		/// <summary>
		///     Increases the Slider's Value by the <see cref="ConvertedSmallChange"/> value.
		/// </summary>
		protected virtual void OnIncreaseSmall() {
			moveToNextTick(ConvertedSmallChange);
		}

		/// <summary>
		///     Sets an Slider's Value to its maximum value.
		/// </summary>
		protected virtual void OnMaximizeValue() {
			// Sets Value directly, so the result is not snapped to a tick; coercion still applies.
			Value = Maximum;
		}

		/// <summary>
		///     Sets an Slider's Value to its minimum value.
		/// </summary>
		protected virtual void OnMinimizeValue() {
			Value = Minimum;
		}

		/// <summary>
		///     Moves the thumb to the mouse's position on a left mouse button click.
		/// </summary>
		/// <param name="e">The arguments for the event.</param>
		protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e) {
			// A press on the thumb itself is left alone so it can start a drag.
			if (IsMoveToPointEnabled) {
				var track = Track;
				if (track != null) {
					var thumb = track.Thumb;
					if (thumb != null && !thumb.IsMouseOver) {
						var position = e.MouseDevice.GetPosition(Track);
						var value = Track.ValueFromPoint(position);
						// A non-finite value from the track is dropped, so no NaN reaches snapping
						// or clamping.
						if (double.IsFinite(value))
							updateConvertedValue(value);
						// Handled even when the value is dropped, so elements under the pointer do
						// not also act on the press.
						e.Handled = true;
					}
				}
			}
			base.OnPreviewMouseLeftButtonDown(e);
		}

		/// <summary>When <see cref="Thumb"/> stops dragging, the automatic tooltip is closed.</summary>
		/// <param name="e">The data for the event.</param>
		protected virtual void OnThumbDragCompleted(DragCompletedEventArgs e) {
			var thumb = e.OriginalSource as Thumb;
			if (thumb == null || AutoToolTipPlacement == AutoToolTipPlacement.None)
				return;

			if (m_autoToolTip != null)
				m_autoToolTip.IsOpen = false;
			// Restores the tooltip saved when the drag began.
			thumb.ToolTip = m_thumbOriginalToolTip;
		}

		/// <summary>
		///     Updates the <see cref="ConvertedValue"/> given the <see cref="DragDeltaEventArgs"/> amount.
		/// </summary>
		/// <param name="e">The data for the event.</param>
		protected virtual void OnThumbDragDelta(DragDeltaEventArgs e) {
			var thumb = e.OriginalSource as Thumb;
			if (Track != null && thumb == Track.Thumb) {
				var newValue = ConvertedValue + Track.ValueFromDistance(e.HorizontalChange, e.VerticalChange);
				if (double.IsFinite(newValue))
					updateConvertedValue(newValue);

				if (AutoToolTipPlacement != AutoToolTipPlacement.None) {
					// Also created here when AutoToolTipPlacement was turned on after the drag
					// began, since OnThumbDragStarted then returned early.
					if (m_autoToolTip == null)
						m_autoToolTip = new ToolTip();
					m_autoToolTip.Content = getAutoToolTipNumber();
					if (thumb.ToolTip != m_autoToolTip)
						thumb.ToolTip = m_autoToolTip;
					if (!m_autoToolTip.IsOpen)
						m_autoToolTip.IsOpen = true;
					// Reposition after each content change, since the centred offset depends on
					// the popup's size.
					SliderHelper.Reposition((Popup)m_autoToolTip.Parent);
				}
			}
		}

		/// <summary>When <see cref="Thumb"/> starts dragging, the automatic tooltip is shown.</summary>
		/// <param name="e">The data for the event.</param>
		protected virtual void OnThumbDragStarted(DragStartedEventArgs e) {
			var thumb = e.OriginalSource as Thumb;
			if (thumb == null || AutoToolTipPlacement == AutoToolTipPlacement.None)
				return;

			// Saved so OnThumbDragCompleted can put the thumb's own tooltip back.
			m_thumbOriginalToolTip = thumb.ToolTip;
			// Placement settings are applied once, on first creation. OnApplyTemplate retargets
			// the tooltip when the thumb is replaced.
			if (m_autoToolTip == null) {
				m_autoToolTip = new ToolTip();
				m_autoToolTip.Placement = PlacementMode.Custom;
				m_autoToolTip.PlacementTarget = thumb;
				m_autoToolTip.CustomPopupPlacementCallback = autoToolTipCustomPlacementCallback;
			}
			thumb.ToolTip = m_autoToolTip;
			m_autoToolTip.Content = getAutoToolTipNumber();
			m_autoToolTip.IsOpen = true;
			SliderHelper.Reposition((Popup)m_autoToolTip.Parent);
		}

		/// <summary>
		/// When overridden in a derived class, is invoked whenever application code or internal processes (such as
		/// a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the
		/// method is called just before a UI element displays in an application. For more information, see
		/// Remarks.
		/// </summary>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();

			// Null when the template has no Track named PART_Track; move-to-point and dragging
			// then do nothing.
			Track = GetTemplateChild(TRACK_NAME) as Track;
			if (m_autoToolTip != null)
				m_autoToolTip.PlacementTarget = Track?.Thumb;
		}

		/// <summary>
		///     <see cref="AdvancedSlider"/> specific <see cref="AutomationPeer"/>.
		/// </summary>
		public class AdvancedSliderAutomationPeer :RangeBaseAutomationPeer {
			/// <summary>Creates new <see cref="AdvancedSliderAutomationPeer"/>.</summary>
			public AdvancedSliderAutomationPeer(AdvancedSlider owner)
				: base(owner) {
			}

			/// <summary>
			///     Gets the control type for the element that is associated with the UI Automation peer.
			/// </summary>
			/// <returns>Slider.</returns>
			protected override AutomationControlType GetAutomationControlTypeCore() {
				return AutomationControlType.Slider;
			}

			/// <summary>
			///     Gets the name of the <see cref="AdvancedSlider"/> that is associated with this
			///     <see cref="AutomationPeer"/>. This method is called by
			///     <see cref="System.Windows.Automation.Peers.AutomationPeer.GetClassName"/>.
			/// </summary>
			/// <returns>The name.</returns>
			protected override string GetClassNameCore() {
				// Class name reported to automation clients.
				return "AdvancedSlider";
			}

			/// <summary>
			///     Gets default clickable point for <see cref="UIElementAutomationPeer"/>.
			/// </summary>
			/// <returns>Always <c>Point(double.NaN, double.NaN)</c>.</returns>
			protected override Point GetClickablePointCore() {
				// NaN coordinates report that the slider has no clickable point.
				return new Point(Double.NaN, Double.NaN);
			}
		}
	}
}
