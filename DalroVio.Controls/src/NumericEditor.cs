using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DalroVio.Generic;

namespace DalroVio.Controls
{
    /// <summary>
    /// Text box for a number: <see cref="Value"/> is kept between <see cref="Minimum"/> and
    /// <see cref="Maximum"/>; typed text is taken on Enter or when the box loses focus (text that is not
    /// a number is put back), Up/Down and the mouse wheel step by <see cref="SmallChange"/>, PageUp/PageDown
    /// by <see cref="LargeChange"/>, Escape restores the value.
    /// </summary>
    public class NumericEditor : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(double), typeof(NumericEditor),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValuePropertyChanged, CoerceValueProperty));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum", typeof(double), typeof(NumericEditor), new FrameworkPropertyMetadata(double.MinValue, OnRangePropertyChanged));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            "Maximum", typeof(double), typeof(NumericEditor), new FrameworkPropertyMetadata(double.MaxValue, OnRangePropertyChanged));

        public static readonly DependencyProperty SmallChangeProperty = DependencyProperty.Register(
            "SmallChange", typeof(double), typeof(NumericEditor), new FrameworkPropertyMetadata(1.0));

        public static readonly DependencyProperty LargeChangeProperty = DependencyProperty.Register(
            "LargeChange", typeof(double), typeof(NumericEditor), new FrameworkPropertyMetadata(10.0));

        /// <summary>
        /// .NET numeric format of the shown value; null shows the shortest exact text.
        /// </summary>
        public static readonly DependencyProperty StringFormatProperty = DependencyProperty.Register(
            "StringFormat", typeof(string), typeof(NumericEditor), new FrameworkPropertyMetadata(null, (d, e) => ((NumericEditor)d).UpdateText()));

        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(
            "ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<double>), typeof(NumericEditor));

        static NumericEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NumericEditor), new FrameworkPropertyMetadata(typeof(NumericEditor)));
        }

        public NumericEditor()
        {
            UpdateText();
        }

        public event RoutedPropertyChangedEventHandler<double> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public double SmallChange
        {
            get { return (double)GetValue(SmallChangeProperty); }
            set { SetValue(SmallChangeProperty, value); }
        }

        public double LargeChange
        {
            get { return (double)GetValue(LargeChangeProperty); }
            set { SetValue(LargeChangeProperty, value); }
        }

        public string StringFormat
        {
            get { return (string)GetValue(StringFormatProperty); }
            set { SetValue(StringFormatProperty, value); }
        }

        private ValueCoercer<double> m_customCoercer;

        /// <summary>
        /// Further coercion of <see cref="Value"/> once it is kept in range (for example to one of a set of
        /// allowed values); null leaves the value as it is. Setting it coerces the current value again.
        /// </summary>
        public ValueCoercer<double> CustomCoercer
        {
            get { return m_customCoercer; }
            set
            {
                m_customCoercer = value;
                CoerceValue(ValueProperty);
            }
        }

        /// <summary>
        /// Takes the typed text as the value; text that is not a number puts the current value back.
        /// </summary>
        public void CommitText()
        {
            double parsed;
            if (double.TryParse(Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out parsed))
            {
                Value = parsed;
            }
            UpdateText();
        }

        protected virtual void OnValueChanged(double oldValue, double newValue)
        {
            RaiseEvent(new RoutedPropertyChangedEventArgs<double>(oldValue, newValue, ValueChangedEvent));
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    CommitText();
                    break;
                case Key.Escape:
                    UpdateText();
                    break;
                case Key.Up:
                    StepBy(SmallChange);
                    e.Handled = true;
                    break;
                case Key.Down:
                    StepBy(-SmallChange);
                    e.Handled = true;
                    break;
                case Key.PageUp:
                    StepBy(LargeChange);
                    e.Handled = true;
                    break;
                case Key.PageDown:
                    StepBy(-LargeChange);
                    e.Handled = true;
                    break;
            }

            base.OnPreviewKeyDown(e);
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            if (IsKeyboardFocusWithin && !IsReadOnly && e.Delta != 0)
            {
                StepBy(e.Delta > 0 ? SmallChange : -SmallChange);
                e.Handled = true;
            }

            base.OnMouseWheel(e);
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            CommitText();
            base.OnLostKeyboardFocus(e);
        }

        private void StepBy(double delta)
        {
            if (IsReadOnly)
            {
                return;
            }

            CommitText();
            Value += delta;
            SelectAll();
        }

        private void UpdateText()
        {
            var format = StringFormat;
            Text = string.IsNullOrEmpty(format)
                ? Value.ToString("R", CultureInfo.CurrentCulture)
                : Value.ToString(format, CultureInfo.CurrentCulture);
        }

        private static object CoerceValueProperty(DependencyObject d, object baseValue)
        {
            var editor = (NumericEditor)d;
            var value = (double)baseValue;
            if (double.IsNaN(value))
            {
                return editor.Value;
            }
            var inRange = Math.Max(editor.Minimum, Math.Min(editor.Maximum, value));
            return editor.m_customCoercer == null ? inRange : editor.m_customCoercer.Coerce(inRange, null);
        }

        private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editor = (NumericEditor)d;
            editor.UpdateText();
            editor.OnValueChanged((double)e.OldValue, (double)e.NewValue);
        }

        private static void OnRangePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }
    }
}
