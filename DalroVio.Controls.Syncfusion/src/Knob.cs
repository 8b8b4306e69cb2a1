/*
 * A circular value control whose Value is clamped to MinValue..MaxValue by coercion; any change to
 * Value, MinValue or MaxValue recomputes Angle and Progress. Pressing and dragging the template's
 * border part maps the mouse offset from the press point onto the value range. A double click
 * flips Value between MinValue and MaxValue. A single click starts a 190 ms timer that shows a
 * button pad with repeat buttons and a text box, unless a drag or double click happened first. The
 * control subscribes to an event aggregator taken from the IoC container, so the message
 * "ResetKnobVisualization" can hide the pad.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

using Caliburn.Micro;

using DalroVio.Controls.Decorators;

namespace DalroVio.Controls.Syncfusion
{
    /// <summary>
    /// Knob is similar to Slider but displays a "Circular" UI giving an alternate way to represent value/range relationship. A value is selected from a range by rotating it clockwise or counterclockwise.
    /// </summary>
    [TemplatePart(Name = PART_Knob, Type = typeof(Border))]
    public class Knob : Control, IHandle<string>
    {
        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="Angle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AngleProperty;

        /// <summary>
        /// Identifies the <see cref="AngleRange"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AngleRangeProperty;

        /// <summary>
        /// Identifies the <see cref="AngleOffset"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AngleOffsetProperty;

        /// <summary>
        /// Identifies the <see cref="Description"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DescriptionProperty;

        /// <summary>
        /// Identifies the <see cref="Value"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValueProperty;

        /// <summary>
        /// Identifies the <see cref="Progress"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ProgressProperty;

        /// <summary>
        /// Identifies the <see cref="MinValue"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinValueProperty;

        /// <summary>
        /// Identifies the <see cref="MaxValue"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxValueProperty;

        /// <summary>
        /// Identifies the <see cref="Min"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinProperty;

        /// <summary>
        /// Identifies the <see cref="Max"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxProperty;

        /// <summary>
        /// Base increment for the up and down buttons; repeated clicks multiply it by 2, 5 or 7.
        /// </summary>
        public static readonly DependencyProperty SmallStepProperty;
        public static readonly DependencyProperty LargeStepProperty;

        /// <summary>
        /// Setting this through the CLR setter also sets IsBorderKnobVisible to the opposite value;
        /// bindings and direct SetValue calls skip that step.
        /// </summary>
        public static readonly DependencyProperty IsButtonPadVisibleProperty;
        public static readonly DependencyProperty IsBorderKnobVisibleProperty;
        public static readonly DependencyProperty KnobMaskAngleProperty;

        /// <summary>
        /// In the text box filter, true rejects a lone "-", while false lets it through as partial
        /// input.
        /// </summary>
        public static readonly DependencyProperty ForceNegativeValuesProperty;

        public static readonly DependencyProperty MinimumIsNegativeInfinityProperty;

        /// <summary>
        /// Picks the drag axis used by GetDelta; the default is Vertical.
        /// </summary>
        public static readonly DependencyProperty SliderModeProperty;


        #endregion

        /// <summary>
        /// Recomputed in OnPropertyChanged as AngleRange times Value's fraction of
        /// MinValue..MaxValue, plus AngleOffset. For example, Value 50 in 0..100 with AngleRange
        /// 270 and AngleOffset -135 gives 0.
        /// </summary>
        public double Angle
        {
            get => (double)GetValue(AngleProperty);
            set => SetValue(AngleProperty, value);
        }

        /// <summary>
        /// Gets or sets a value that indicates the range of rotation of the <see cref="Knob"/>. This is a dependency property.
        /// </summary>
        /// <remarks>The default value is 360.</remarks>
        public double AngleRange
        {
            get => (double)GetValue(AngleRangeProperty);
            set => SetValue(AngleRangeProperty, value);
        }

        /// <summary>
        /// Gets or sets a value that indicates the offset angle for rotating the <see cref="Knob"/>. This is a dependency property.
        /// </summary>
        /// <remarks>The default value is 0.</remarks>
        public double AngleOffset
        {
            get => (double)GetValue(AngleOffsetProperty);
            set => SetValue(AngleOffsetProperty, value);
        }

        public double KnobMaskAngle
        {
            get => (double)GetValue(KnobMaskAngleProperty);
            set => SetValue(KnobMaskAngleProperty, value);
        }

        /// <summary>
        /// Gets or sets a value that indicates the current <see cref="Value"/> of the <see cref="Knob"/>. This is a dependency property.
        /// </summary>
        /// <remarks>
        /// The scale of the value ranges from <see cref="MinValue"/> to <see cref="MaxValue"/>.
        /// The <see cref="Value"/> is constrained to have a default value between <see cref="MinValue"/> and <see cref="MaxValue"/>.
        /// The default value is MinValue. 
        /// </remarks>
        public double Value
        {
            get => (double)GetValue(ValueProperty);
            // The setter clamps to MinValue..MaxValue, and the property's coercion applies the
            // same clamp to bindings and direct SetValue calls.
            set
            {
                var newValue = value;

                if (newValue > MaxValue)
                {
                    newValue = MaxValue;
                }
                else if (newValue < MinValue)
                {
                    newValue = MinValue;
                }

                SetValue(ValueProperty, newValue);
            }
        }

        /// <summary>
        /// Value's fraction of MinValue..MaxValue, recomputed with Angle; for example, 25 in 0..100
        /// gives 0.25.
        /// </summary>
        public double Progress
        {
            get => (double)GetValue(ProgressProperty);
            set => SetValue(ProgressProperty, value);
        }

        /// <summary>
        /// Gets or sets a value that indicates the minimum value of the <see cref="Knob"/> range. This is a dependency property.
        /// </summary>
        public double MinValue
        {
            get => (double)GetValue(MinValueProperty);
            set => SetValue(MinValueProperty, value);
        }

        /// <summary>
        /// Gets or sets a value that indicates the maximum value of the <see cref="Knob"/> range. This is a dependency property.
        /// </summary>
        public double MaxValue
        {
            get => (double)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }

        /// <summary>
        /// Gets a value indicating a text to describe the object. This is a dependency property.
        /// </summary>
        /// <remarks>The default value is string.Empty.</remarks>
        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        /// <summary>
        /// Gets or sets a value that indicates the minimum value correspond to MinAngle. This is a dependency property.
        /// </summary>
        public double Min
        {
            get => (double)GetValue(MinProperty);
            set => SetValue(MinProperty, value);
        }

        /// <summary>
        /// Gets or sets a value that indicates the Maximum value correspond to MaxAngle. This is a dependency property.
        /// </summary>
        public double Max
        {
            get => (double)GetValue(MaxProperty);
            set => SetValue(MaxProperty, value);
        }

        public double SmallStep
        {
            get => (double)GetValue(SmallStepProperty);
            set => SetValue(SmallStepProperty, value);
        }

        public double LargeStep
        {
            get => (double)GetValue(LargeStepProperty);
            set => SetValue(LargeStepProperty, value);
        }

        public bool IsButtonPadVisible
        {
            get => (bool)GetValue(IsButtonPadVisibleProperty);
            set
            {
                SetValue(IsButtonPadVisibleProperty, value);
                // Keeps the border knob visible only while the pad is hidden. Both the press
                // handler and the double-click handler check IsBorderKnobVisible, so dragging and
                // double clicks are ignored while the pad shows.
                IsBorderKnobVisible = !value;
            }
        }

        public bool IsBorderKnobVisible
        {
            get => (bool)GetValue(IsBorderKnobVisibleProperty);
            set
            {
                SetValue(IsBorderKnobVisibleProperty, value);
            }
        }

        private static Regex m_isNumericRegex;

        public bool ForceNegativeValues
        {
            get => (bool)GetValue(ForceNegativeValuesProperty);
            set => SetValue(ForceNegativeValuesProperty, value);
        }

        public bool MinimumIsNegativeInfinity
        {
            get => (bool)GetValue(MinimumIsNegativeInfinityProperty);
            set => SetValue(MinimumIsNegativeInfinityProperty, value);
        }

        public SliderMode SliderMode
        {
            get => (SliderMode)GetValue(SliderModeProperty);
            set => SetValue(SliderModeProperty, value);
        }

        static Knob()
        {
            // Registers every dependency property with its default value. Value starts at
            // double.MinValue and gets CoerceValueToRange as its coercion callback.
            AngleProperty = DependencyProperty.Register("Angle", typeof(double), typeof(Knob), new UIPropertyMetadata(0.0));
            AngleRangeProperty = DependencyProperty.Register("AngleRange", typeof(double), typeof(Knob), new UIPropertyMetadata(360.0));
            AngleOffsetProperty = DependencyProperty.Register("AngleOffset", typeof(double), typeof(Knob), new UIPropertyMetadata(0.0));
            DescriptionProperty = DependencyProperty.Register(
                "Description",
                typeof(string),
                typeof(Knob),
                new UIPropertyMetadata(string.Empty));

            //Value
            ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(Knob), new UIPropertyMetadata(double.MinValue, null, CoerceValueToRange));

            //Progress
            ProgressProperty = DependencyProperty.Register("Progress", typeof(double), typeof(Knob), new UIPropertyMetadata(double.MinValue));

            //MinValue
            MinValueProperty = DependencyProperty.Register("MinValue", typeof(double), typeof(Knob), new UIPropertyMetadata(double.MinValue));

            //MaxValue
            MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(double), typeof(Knob), new UIPropertyMetadata(double.MaxValue));

            //Min
            MinProperty = DependencyProperty.Register("Min", typeof(double), typeof(Knob), new UIPropertyMetadata(-60.1));

            //Max
            MaxProperty = DependencyProperty.Register("Max", typeof(double), typeof(Knob), new UIPropertyMetadata(0.0));

            //SmallStep
            SmallStepProperty = DependencyProperty.Register("SmallStep", typeof(double), typeof(Knob), new UIPropertyMetadata(1.0));

            //LargeStep
            LargeStepProperty = DependencyProperty.Register("LargeStep", typeof(double), typeof(Knob), new UIPropertyMetadata(1.0));

            IsButtonPadVisibleProperty = DependencyProperty.Register("IsButtonPadVisible", typeof(bool), typeof(Knob), new UIPropertyMetadata(false));

            IsBorderKnobVisibleProperty = DependencyProperty.Register("IsBorderKnobVisible", typeof(bool), typeof(Knob), new UIPropertyMetadata(true));

            KnobMaskAngleProperty = DependencyProperty.Register("KnobMaskAngle", typeof(double), typeof(Knob), new UIPropertyMetadata(-140.0));

            ForceNegativeValuesProperty =
                DependencyProperty.Register(
                    "ForceNegativeValues",
                    typeof(bool),
                    typeof(Knob),
                    new UIPropertyMetadata(false));


            MinimumIsNegativeInfinityProperty =
                DependencyProperty.Register(
                    "MinimumIsNegativeInfinity",
                    typeof(bool),
                    typeof(Knob),
                    new UIPropertyMetadata(true));

            SliderModeProperty = DependencyProperty.Register("SliderMode", typeof(SliderMode), typeof(Knob), new UIPropertyMetadata(SliderMode.Vertical));

            m_isNumericRegex = new(@"\d");


            // Makes WPF look up the control's default style by the Knob type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Knob), new FrameworkPropertyMetadata(typeof(Knob)));
        }

        /// <summary>
        /// WPF calls this on every set of Value and again whenever OnPropertyChanged re-coerces
        /// after a bound changes. With MinValue 0, MaxValue 10 and a base value of 12, it returns
        /// 10.
        /// </summary>
        private static object CoerceValueToRange(DependencyObject d, object baseValue)
        {
            var knob = (Knob)d;
            var value = (double)baseValue;

            if (value > knob.MaxValue)
                return knob.MaxValue;
            if (value < knob.MinValue)
                return knob.MinValue;

            return value;
        }

        private IEventAggregator _eventAggregator;

        /// <summary>
        /// Drag acceleration settings read by OnMouseMove: the movement threshold (0.01), the band
        /// width (0.1) and the multiplier step per band (0.09).
        /// </summary>
        bool _isAccelerationEnabled = true;
        double _linearExpAccelerationThresholdValue = 0.01;
        double _stepAccelerationValue = 0.1;
        double _stepDeltaAccelerationValue = 0.09;

        public Knob()
        {

        }

        /// <summary>
        /// Angle is set once here from the starting Value. Outside design mode an IEventAggregator
        /// must be registered with the IoC container, and subscribing routes published strings to
        /// Handle.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            Angle = GetAngleFromValue(Value);

            if (!Execute.InDesignMode)
            {
                _eventAggregator = IoC.Get<IEventAggregator>();
                _eventAggregator.Subscribe(this);
            }
        }

        public void Handle(string message)
        {
            // Only this exact message is acted on. Hiding the pad through the setter shows the
            // border knob again, and a ZIndex of -1 puts the control behind its siblings.
            if (message == "ResetKnobVisualization")
            {
                IsButtonPadVisible = false;

                SetValue(Panel.ZIndexProperty, -1);
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // The bounds change first, so Value is re-coerced into the new range before Angle and
            // Progress are computed from it. If coercion moves Value, this method runs again for
            // ValueProperty.
            if (e.Property == MaxValueProperty || e.Property == MinValueProperty)
            {
                CoerceValue(ValueProperty);
            }

            if (e.Property == ValueProperty || e.Property == MaxValueProperty || e.Property == MinValueProperty)
            {
                Angle = GetAngleFromValue(Value);
                Progress = GetProgressFromValue(Value);
            }
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
        }

        /// <summary>
        /// Attached to the border's MouseDown. A single press clears the skip flag and captures the
        /// mouse so OnMouseMove drags. It also records the press point and fixes the inner range so
        /// that a zero offset maps back to the current Value. Other click counts release the
        /// capture.
        /// </summary>
        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (IsBorderKnobVisible)
            {
                if (e.ClickCount == 1)
                {
                    _skipChangeVisibilityForButtonsPad = false;

                    Mouse.Capture(BorderKnob);

                    Point point = Mouse.GetPosition(this);

                    KnobCenter = new Point(point.X, point.Y);
                    // InnerMax and InnerMin span the same width as Max minus Min, shifted by
                    // Value's relative position. For example, Min -60.1, Max 0 and a relative
                    // value of -30.05 give InnerMax 30.05 and InnerMin -30.05.
                    InnerMax = Max - GetRelativeFromValue(Value);
                    InnerMin = InnerMax - (Max - Min);
                }
                else
                {
                    Mouse.Capture(null);
                }
            }
        }

        /// <summary>
        /// A single release starts the timer that may show the pad once it elapses. A release with
        /// a click count of 2 sets the skip flag so that pending tick does nothing.
        /// </summary>
        private void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture(null);

            if (e.ClickCount == 1)
            {
                dclickDispatcherTimer.Start();
            }
            else if (e.ClickCount == 2)
            {
                _skipChangeVisibilityForButtonsPad = true;
            }
        }

        /// <summary>
        /// Stopping the timer keeps the pad from appearing. Any Value other than exactly MinValue
        /// jumps to MinValue, and only MinValue jumps to MaxValue. The event is always marked
        /// handled.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            if (IsBorderKnobVisible)
            {
                _skipChangeVisibilityForButtonsPad = true;

                dclickDispatcherTimer.Stop();
                if (Value == MinValue)
                {
                    Value = MaxValue;
                }
                else
                {
                    Value = MinValue;
                }
            }

            e.Handled = true;
        }

        private const string PART_Knob = "PART_Knob";
        private Border BorderKnob;
        private Border ButtonsContainer;

        /// <summary>
        /// The mouse position at the press, relative to the control; GetDelta measures from it, not
        /// from the geometric center.
        /// </summary>
        private Point KnobCenter;
        /// <summary>
        /// Bounds of the drag scale in units of -0.1 × pixel offset, recomputed at each single
        /// press.
        /// </summary>
        private double InnerMax;

        private double InnerMin;

        /// <summary>
        /// Cleared on each single press; set by a drag or a double click. DispatcherTimerTick
        /// checks it before toggling the pad.
        /// </summary>
        private bool _skipChangeVisibilityForButtonsPad;

        private RepeatButton UpButton;
        private RepeatButton DownButton;
        private TextBox ValueTextBox;

        /// <summary>
        /// Each named part must be present in the template with the given type, because handlers
        /// are attached to the results of the as casts without null checks. The click timer is
        /// created here, so the mouse handlers that start or stop it only exist after the template
        /// is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            BorderKnob = GetTemplateChild(PART_Knob) as Border;

            UpButton = GetTemplateChild("UpButton") as RepeatButton;
            DownButton = GetTemplateChild("DownButton") as RepeatButton;

            ValueTextBox = GetTemplateChild("ValueTextBox") as TextBox;

            KnobGrid = GetTemplateChild("KnobDetails") as Grid;

            ButtonsContainer = GetTemplateChild("ButtonsContainer") as Border;

            BorderKnob.MouseDown += OnMouseLeftButtonDown;
            BorderKnob.MouseUp += OnMouseUp;

            BorderKnob.MouseMove += OnMouseMove;

            UpButton.Click += UpButton_Click;
            DownButton.Click += DownButton_Click;

            UpButton.PreviewMouseUp += UpButton_MouseUp;
            DownButton.PreviewMouseUp += DownButton_MouseUp;

            ValueTextBox.KeyDown += ValueTextBox_KeyDown;

            ValueTextBox.PreviewTextInput += ValueTextBox_PreviewTextInput;


            ButtonsContainer.MouseDown += ButtonsContainer_MouseDown;

            dclickDispatcherTimer = new DispatcherTimer();
            // The 190 ms wait gives a second click time to arrive before a single click toggles
            // the pad.
            dclickDispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 190);
            dclickDispatcherTimer.Tick += new EventHandler(DispatcherTimerTick);
        }

        /// <summary>
        /// Builds the text as it would read after this input, replacing any selection and inserting
        /// at the caret. It changes commas to dots and blocks the input unless the result parses as
        /// a double. For example, "12" plus "5" gives "125", which is allowed.
        /// </summary>
        private void ValueTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (sender is not TextBox)
                return;

            var caret = ((TextBox)sender).CaretIndex;
            var txt = ((TextBox)sender).Text;
            if (((TextBox)sender).SelectionLength > 0)
            {
                caret = ((TextBox)sender).SelectionStart;

                txt = txt.Remove(((TextBox)sender).SelectionStart, ((TextBox)sender).SelectionLength);
            }
            txt = txt.Insert(caret, e.Text).Replace(',', '.');

            bool isNumber = double.TryParse(txt, out var val);

            if (ForceNegativeValues)
            {
                e.Handled = !isNumber;
            }
            else
            {
                e.Handled = !isNumber && txt != "-";
            }
        }

        private void GradientKnob_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Marking the press handled stops it from routing on to elements above the pad.
        /// </summary>
        private void ButtonsContainer_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void DownButton_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing the button resets the acceleration count, so the next hold starts again at
            // SmallStep.
            _downButtonCounter = 0;
        }

        private void UpButton_MouseUp(object sender, MouseButtonEventArgs e)
        {
            _upButtonCounter = 0;
        }

        private void ValueTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter or Tab flips the pad's visibility, which closes it when it is open.
            if (e.Key == Key.Enter || e.Key == Key.Tab)
            {
                ToggleKnobButtonsPadVisibility();
            }
        }

        /// <summary>
        /// Each repeat click counts up: clicks 0–19 subtract SmallStep, 20–49 subtract twice that,
        /// 50–99 five times, and 100 on seven times. For example, Value 10, SmallStep 1 and count
        /// 25 give 8. The result is rounded to one decimal, then clamped by the Value setter.
        /// </summary>
        private void DownButton_Click(object sender, RoutedEventArgs e)
        {
            double tmp = Value;

            if (_downButtonCounter < 20)
            {
                tmp -= SmallStep;
            }
            else if (_downButtonCounter >= 20 && _downButtonCounter < 50)
            {
                tmp -= SmallStep * 2;
            }
            else if (_downButtonCounter >= 50 && _downButtonCounter < 100)
            {
                tmp -= SmallStep * 5;
            }
            else if (_downButtonCounter >= 100)
            {
                tmp -= SmallStep * 7;
            }

            Value = Math.Round(tmp, 1);

            _downButtonCounter++;
        }

        private int _upButtonCounter;

        private int _downButtonCounter;

        private DispatcherTimer dclickDispatcherTimer;

        /// <summary>
        /// Mirrors DownButton_Click with addition, using its own counter.
        /// </summary>
        private void UpButton_Click(object sender, RoutedEventArgs e)
        {
            double tmp = Value;

            if (_upButtonCounter < 20)
            {
                tmp += SmallStep;
            }
            else if (_upButtonCounter >= 20 && _upButtonCounter < 50)
            {
                tmp += SmallStep * 2;
            }
            else if (_upButtonCounter >= 50 && _upButtonCounter < 100)
            {
                tmp += SmallStep * 5;
            }
            else if (_upButtonCounter >= 100)
            {
                tmp += SmallStep * 7;
            }

            Value = Math.Round(tmp, 1);

            _upButtonCounter++;
        }

        /// <summary>
        /// The timer is stopped on its first tick, so it fires once per single click. The pad
        /// toggles only if no drag or double click set the skip flag since the press.
        /// </summary>
        private void DispatcherTimerTick(object sender, EventArgs e)
        {
            dclickDispatcherTimer.Stop();

            if (!_skipChangeVisibilityForButtonsPad)
                ToggleKnobButtonsPadVisibility();
        }

        /// <summary>
        /// Resets both acceleration counters before flipping the pad. When the pad is shown, the
        /// text box gets logical and keyboard focus with all text selected, so typing replaces it.
        /// A ZIndex of 10 lifts the control above its siblings, and hiding the pad drops it to -1.
        /// </summary>
        private void ToggleKnobButtonsPadVisibility()
        {
            _downButtonCounter = _upButtonCounter = 0;

            IsButtonPadVisible = !IsButtonPadVisible;

            if (IsButtonPadVisible)
            {
                FocusManager.SetFocusedElement(KnobGrid, ValueTextBox);
                Keyboard.Focus(ValueTextBox);

                ValueTextBox.SelectAll();

                SetValue(Panel.ZIndexProperty, 10);
            }
            else
            {
                SetValue(Panel.ZIndexProperty, -1);
            }
        }

        private Grid KnobGrid;

        /// <summary>
        /// Gives the pixel offset from the press point. Moving up (vertical) or right (horizontal)
        /// gives a negative result, which GetValueFrom turns into an increase.
        /// </summary>
        private double GetDelta()
        {
            Point position = Mouse.GetPosition(this);

            if (SliderMode == SliderMode.Horizontal)
                return KnobCenter.X - position.X;
            else
                return position.Y - KnobCenter.Y;
        }

        /// <summary>
        /// Acts only while the border holds the mouse capture. The unaccelerated target's distance
        /// from the current Value picks a multiplier for the offset: up to 0.01 uses ×1, up to 0.11
        /// ×1.09, up to 0.21 ×1.18, up to 0.31 ×1.27, up to 0.41 ×1.36, up to 0.51 ×1.54, and
        /// beyond that ×1.9. For example, a jump from 5 to 5.3 uses ×1.27.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured == BorderKnob)
            {
                var oldValue = Value;

                var delta = GetDelta();

                var newValue = GetValueFrom(delta);

                // Any movement during capture stops the following release from toggling the pad.
                _skipChangeVisibilityForButtonsPad = true;

                if (_isAccelerationEnabled)
                {
                    var valueMovement = Math.Abs(newValue - oldValue);

                    if (valueMovement <= _linearExpAccelerationThresholdValue)
                    {
                        Value = GetValueFrom(delta);
                    }
                    else if (valueMovement > _linearExpAccelerationThresholdValue && valueMovement <= _linearExpAccelerationThresholdValue + (_stepAccelerationValue * 1))
                    {
                        Value = GetValueFrom(delta * (1 + (_stepDeltaAccelerationValue * 1)));
                    }
                    else if (valueMovement > _linearExpAccelerationThresholdValue + (_stepAccelerationValue * 1) && valueMovement <= _linearExpAccelerationThresholdValue + (_stepAccelerationValue * 2))
                    {
                        Value = GetValueFrom(delta * (1 + (_stepDeltaAccelerationValue * 2)));
                    }
                    else if (valueMovement > _linearExpAccelerationThresholdValue + (_stepAccelerationValue * 2) && valueMovement <= _linearExpAccelerationThresholdValue + (_stepAccelerationValue * 3))
                    {
                        Value = GetValueFrom(delta * (1 + (_stepDeltaAccelerationValue * 3)));
                    }
                    else if (valueMovement > _linearExpAccelerationThresholdValue + (_stepAccelerationValue * 3) && valueMovement <= _linearExpAccelerationThresholdValue + (_stepAccelerationValue * 4))
                    {
                        Value = GetValueFrom(delta * (1 + (_stepDeltaAccelerationValue * 4)));
                    }
                    else if (valueMovement > _linearExpAccelerationThresholdValue + (_stepAccelerationValue * 4) && valueMovement <= _linearExpAccelerationThresholdValue + (_stepAccelerationValue * 5))
                    {
                        Value = GetValueFrom(delta * (1 + (_stepDeltaAccelerationValue * 6)));
                    }
                    else if (valueMovement > _linearExpAccelerationThresholdValue + (_stepAccelerationValue * 5))
                    {
                        Value = GetValueFrom(delta * (1 + (_stepDeltaAccelerationValue * 10)));
                    }
                }
                else
                    Value = newValue;
            }
        }

        /// <summary>
        /// Converts the Angle to Value
        /// </summary>
        /// <param name="delta">Angle difference</param>
        /// <returns>The converted Value</returns>
        private double GetValueFrom(double delta)
        {
            double ret = 0;
            // Each pixel moves 0.1 along the Min..Max scale, with the sign flipped. With Min
            // -60.1, Max 0, MinValue 0 and MaxValue 100, dragging up 10 px adds about 1.66. A zero
            // offset returns the Value recorded at the press.
            delta *= -0.1;
            ret = ((delta - InnerMin) * (MaxValue - MinValue) / (InnerMax - InnerMin)) + MinValue;

            // The result is clamped to MinValue..MaxValue, however far the mouse goes.
            ret = Math.Min(MaxValue, ret);
            ret = Math.Max(MinValue, ret);

            return ret;
        }

        /// <summary>
        /// Converts the Value to relative angle
        /// </summary>
        /// <param name="value">The value</param>
        /// <returns>The relative angle</returns>
        private double GetRelativeFromValue(double value)
        {
            double ret = 0;
            // A linear map from MinValue..MaxValue onto Min..Max, clamped to Min..Max. For
            // example, 50 in 0..100 with Min -60.1 and Max 0 gives -30.05.
            ret = ((value - MinValue) * (Max - Min) / (MaxValue - MinValue)) + Min;

            ret = Math.Min(Max, ret);
            ret = Math.Max(Min, ret);

            return ret;
        }

        /// <summary>
        /// Converts the value to angle
        /// </summary>
        /// <param name="value">The value</param>
        /// <returns>The angle</returns>
        private double GetAngleFromValue(double value)
        {
            return (AngleRange * (value - MinValue) / (MaxValue - MinValue)) + AngleOffset;
        }

        private double GetProgressFromValue(double value)
        {
            return (value - MinValue) / (MaxValue - MinValue);
        }
    }
}
