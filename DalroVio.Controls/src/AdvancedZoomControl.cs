/*
 * A WPF control that keeps a zoom factor between MinZoom and MaxZoom and lets the user change it
 * with step buttons, a drop-down list of preset values, a percentage text box, or a zoom-to-fit
 * request sent to TargetControl. Every write to Zoom is clamped by coercion, and the Zoom change
 * callback then recomputes CanIncrease and CanDecrease. Picking a SelectedZoom copies it into Zoom
 * and closes the drop-down, while setting AvailablesZoomSources refills the AvailablesZoom
 * collection. The text-box handlers strip and re-add a "%" suffix, filter typed characters, and
 * pass the text through parseZoom, which clamps it as a percentage and returns only text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using DalroVio.Controls.Extensions;

namespace DalroVio.Controls
{
    /// <summary>
    /// Implements a ZoomControl that allow to handle the zoom on a specific target control
    /// </summary>
    public class AdvancedZoomControl : Control
    {
        public AdvancedZoomControl()
        {
            // Default presets; they are replaced once AvailablesZoomSources is set to a non-null
            // sequence.
            AvailablesZoom = new BindableCollection<double>(new[] {0.25, 1.0, 1.25, 1.5});
        }

        #region Dependency properties

        // Using a DependencyProperty as the backing store for CanDecrease.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CanDecreaseProperty = DependencyProperty.Register("CanDecrease", typeof (bool),
    typeof(AdvancedZoomControl), new FrameworkPropertyMetadata(true));

        // Using a DependencyProperty as the backing store for CanIncrease.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CanIncreaseProperty = DependencyProperty.Register("CanIncrease", typeof(bool),
    typeof(AdvancedZoomControl), new FrameworkPropertyMetadata(true));

        // Using a DependencyProperty as the backing store for IsDropDownOpen.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register("IsDropDownOpen", typeof (bool),
    typeof(AdvancedZoomControl), new FrameworkPropertyMetadata(false));

        // Using a DependencyProperty as the backing store for MaxZoom.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty MaxZoomProperty = DependencyProperty.Register("MaxZoom", typeof(double),
    typeof(AdvancedZoomControl), new FrameworkPropertyMetadata(2.0));

        // Using a DependencyProperty as the backing store for MinZoom.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty MinZoomProperty = DependencyProperty.Register("MinZoom", typeof(double),
    typeof(AdvancedZoomControl), new FrameworkPropertyMetadata(0.25));

        // Using a DependencyProperty as the backing store for TargetControl.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TargetControlProperty = DependencyProperty.Register("TargetControl", typeof (IManageZoomToFit),
            typeof(AdvancedZoomControl), new FrameworkPropertyMetadata(null));

        // Using a DependencyProperty as the backing store for ZoomStep.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ZoomStepProperty = DependencyProperty.Register("ZoomStep", typeof (double),
            typeof(AdvancedZoomControl), new FrameworkPropertyMetadata(0.1));

        // Using a DependencyProperty as the backing store for Zoom.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ZoomProperty = DependencyProperty.Register("Zoom", typeof(double),
            typeof(AdvancedZoomControl), new FrameworkPropertyMetadata(1.0, onZoomChanged, coerceZoomValue));

        // Using a DependencyProperty as the backing store for SelectedZoom.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelectedZoomProperty = DependencyProperty.Register("SelectedZoom", typeof(double?),
            typeof(AdvancedZoomControl), new FrameworkPropertyMetadata(1.0, onSelectedZoomChanged));

        // Using a DependencyProperty as the backing store for AvailablesZoomSources.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty AvailablesZoomSourcesProperty =
            DependencyProperty.Register("AvailablesZoomSources", typeof(IEnumerable<double>), typeof(AdvancedZoomControl), new FrameworkPropertyMetadata(null, onAvailablesZoomSourcesChanged));
        #endregion

        #region Properties

        /// <summary>
        /// Amount that IncreaseZoom and DecreaseZoom add or subtract; with the default 0.1, one
        /// increase from 1.0 requests 1.1 before coercion.
        /// </summary>
        public double ZoomStep
        {
            get { return (double)GetValue(ZoomStepProperty); }
            set { SetValue(ZoomStepProperty, value); }
        }
        /// <summary>
        /// Set only by onZoomChanged; it becomes false once the coerced Zoom reaches MaxZoom.
        /// </summary>
        public bool CanIncrease
        {
            get { return (bool)GetValue(CanIncreaseProperty); }
            set { SetValue(CanIncreaseProperty, value); }
        }

        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        public bool CanDecrease
        {
            get { return (bool)GetValue(CanDecreaseProperty); }
            set { SetValue(CanDecreaseProperty, value); }
        }

        /// <summary>
        /// Has no change callback, so a new bound affects Zoom, CanIncrease and CanDecrease only at
        /// the next write to Zoom.
        /// </summary>
        public double MinZoom
        {
            get { return (double)GetValue(MinZoomProperty); }
            set { SetValue(MinZoomProperty, value); }
        }


        /// <summary>
        /// Read only by ZoomToFit; a null target makes ZoomToFit just close the drop-down.
        /// </summary>
        public IManageZoomToFit TargetControl
        {
            get { return (IManageZoomToFit)GetValue(TargetControlProperty); }
            set { SetValue(TargetControlProperty, value); }
        }

        public double MaxZoom
        {
            get { return (double)GetValue(MaxZoomProperty); }
            set { SetValue(MaxZoomProperty, value); }
        }

        public double Zoom
        {
            get { return (double)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }

        /// <summary>
        /// Nullable so that opening the drop-down can clear it; picking the same preset again then
        /// registers as a change.
        /// </summary>
        public double? SelectedZoom
        {
            get { return (double?)GetValue(SelectedZoomProperty); }
            set { SetValue(SelectedZoomProperty, value); }
        }
        /// <summary>
        /// The same collection instance is kept for the control's life and only its contents are
        /// replaced, so bindings to it stay attached.
        /// </summary>
        public BindableCollection<double> AvailablesZoom { get; private set; }
        public IEnumerable<double> AvailablesZoomSources
        {
            get { return (IEnumerable<double>) GetValue(AvailablesZoomSourcesProperty); }
            set {  SetValue(AvailablesZoomSourcesProperty, value); }
        }
        #endregion

        /// <summary>
        /// Points the default style key at this type so the control picks up its template from the
        /// theme.
        /// </summary>
        static AdvancedZoomControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(AdvancedZoomControl),
                new FrameworkPropertyMetadata(typeof(AdvancedZoomControl)));
        }

        #region Dependency property Callbacks
        /// <summary>
        /// Clamps the requested zoom, applying MinZoom first and MaxZoom last; with bounds 0.25 and
        /// 2.0, 2.05 becomes 2.0 and 0.15 becomes 0.25, and if MinZoom exceeds MaxZoom the result
        /// is MaxZoom.
        /// </summary>
        private static object coerceZoomValue(DependencyObject d, object baseValue)
        {
            var target = d as AdvancedZoomControl;
            var newZoomValue = baseValue as double?;

            if (target == null || newZoomValue == null) return baseValue;

            return Math.Min(target.MaxZoom,Math.Max(newZoomValue.Value, target.MinZoom));
        }

        /// <summary>
        /// Receives the already coerced value, so reaching a bound shows up here as equality with
        /// MinZoom or MaxZoom.
        /// </summary>
        private static void onZoomChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as AdvancedZoomControl;
            var newValue = e.NewValue as double?;

            if (target == null || newValue == null) return;

            if (newValue.Value >= target.MaxZoom)
                target.CanIncrease = false;
            else
                target.CanIncrease = true;

            if (newValue.Value <= target.MinZoom)
                target.CanDecrease = false;
            else
                target.CanDecrease = true;
        }

        /// <summary>
        /// A null value, as written when the drop-down opens, is ignored and leaves Zoom unchanged;
        /// a real value goes through Zoom's coercion.
        /// </summary>
        private static void onSelectedZoomChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as AdvancedZoomControl;
            var newValue = e.NewValue as double?;

            if (target == null || newValue == null) return;

            target.Zoom = newValue.Value;
            target.IsDropDownOpen = false;
        }

        /// <summary>
        /// A null source is ignored and the current list is kept; otherwise the list is cleared and
        /// refilled in source order.
        /// </summary>
        private static void onAvailablesZoomSourcesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as AdvancedZoomControl;
            var newValue = e.NewValue as IEnumerable<double>;

            if (target == null || newValue == null) return;

            target.AvailablesZoom.Clear();
            target.AvailablesZoom.AddRange(newValue);
        }

        #endregion


        /// <summary>
        /// Near the lower bound the result is clamped; from 0.3 with step 0.1 the request of about
        /// 0.2 is coerced to 0.25 and CanDecrease turns false.
        /// </summary>
        public void DecreaseZoom()
        {
            Zoom -= ZoomStep;
        }

        public void IncreaseZoom()
        {
            Zoom += ZoomStep;
        }

        /// <summary>
        /// Still passes through coercion, so a MinZoom above 1 or a MaxZoom below 1 moves the
        /// result to that bound.
        /// </summary>
        public void ResetZoom()
        {
            Zoom = 1;
        }

        /// <summary>
        /// Walks the button's content, expecting a Border holding a StackPanel, and uses the first
        /// TextBox in it; any other layout makes the handler return without change.
        /// </summary>
        public void Zoom_OnDropDownClosed(object sender, RoutedEventArgs e)
        {
            var button = sender as FlatDropDownButton;

            if (button == null) return;

            var presenter = button.Content as Border;

            if (presenter == null) return;

            var stackpanel = presenter.Child as StackPanel;

            if (stackpanel == null) return;

            var textbox = stackpanel.Children.OfType<TextBox>().FirstOrDefault();

            if (textbox == null) return;

            // Only the text is normalised here; Zoom itself is not assigned from it.
            textbox.Text = parseZoom(textbox.Text);
        }

        public void Zoom_OnDropDownOpened(object sender, RoutedEventArgs e)
        {
            // Cleared before the layout checks, so this happens even when no text box is found.
            SelectedZoom = null;
            var button = sender as FlatDropDownButton;

            if (button == null) return;

            var presenter = button.Content as Border;

            if (presenter == null) return;

            var stackpanel = presenter.Child as StackPanel;

            if (stackpanel == null) return;

            var textbox = stackpanel.Children.OfType<TextBox>().FirstOrDefault();

            if (textbox == null) return;

            // Appends the suffix only when the text has no "%" yet, so reopening does not stack
            // suffixes.
            if ((textbox.Text.IndexOf("%", StringComparison.Ordinal)) == -1)
                textbox.Text = textbox.Text = (textbox.Text) + " %";
        }

        public void Zoom_OnPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            var textbox = sender as TextBox;

            if (textbox == null || e.Key != Key.Enter) return;

            // Enter commits the normalised text and closes the drop-down; other keys pass through
            // untouched.
            textbox.Text = parseZoom(textbox.Text);
            IsDropDownOpen = false;
        }

        public void Zoom_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var textbox = sender as TextBox;

            if (textbox == null) return;

            int bufferOut;
            // Handled set to true rejects the input: a non-digit is always rejected, and a digit
            // is accepted only when text is selected or the box holds fewer than three characters;
            // with "125" and no selection, typing "5" is rejected, but with "125" selected it is
            // accepted.
            e.Handled = ((textbox.SelectedText.Length == 0 || !int.TryParse(e.Text, out bufferOut)) && (textbox.Text.Length >= 3 || !int.TryParse(e.Text, out bufferOut)));
        }

        public void Zoom_OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var textbox = sender as TextBox;

            if (textbox == null) return;

            // Removes the "%" so only digits are edited, and selecting all lets the next typed
            // digit replace the whole value under the input filter.
            textbox.Text = textbox.Text.Replace("%", string.Empty).Trim();
            textbox.SelectAll();
        }

        public void Zoom_GotMouseCapture(object sender, MouseEventArgs e)
        {
            var textbox = sender as TextBox;

            if (textbox == null) return;
            // Selecting all on mouse capture matches the keyboard-focus behaviour so a click also
            // prepares the text for replacement.
            textbox.SelectAll();
        }

        public void Zoom_OnPreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var textbox = sender as TextBox;

            if (textbox == null) return;

            // Normalises the text as focus leaves, so an out-of-range entry is clamped even
            // without Enter.
            textbox.Text = parseZoom(textbox.Text);
        }

        /// <summary>
        /// Closes the drop-down before the null check, runs the target's fit command, and then
        /// reads back the target's zoom, which is clamped into this control's range.
        /// </summary>
        public void ZoomToFit()
        {
            IsDropDownOpen = false;
            if (TargetControl == null) return;

            TargetControl.FitZoomCommand.Execute(null);
            Zoom = TargetControl.Zoom;
        }

        private string parseZoom(string textZoom)
        {
            // The result is returned without a "%" suffix, whether or not the input had one.
            var temp = textZoom.Replace("%", string.Empty).Trim();

            if (string.IsNullOrEmpty(temp))
            {
                // Empty input falls back to the current zoom as a percentage; Zoom 1.25 yields
                // "125".
                temp = (Zoom*100).ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                int zoom;

                // A failed parse leaves zoom at 0, which falls below MinZoom*100 and is replaced
                // by the minimum, so "abc" becomes "25" with the default bounds.
                Int32.TryParse(temp, out zoom); 

                if (zoom < MinZoom*100)
                {
                    temp = (MinZoom*100).ToString(CultureInfo.InvariantCulture);
                }
                else if (zoom > MaxZoom*100)
                {
                    // With the default MaxZoom of 2.0, "300" becomes "200"; values inside the
                    // range are returned as trimmed, unchanged text.
                    temp = (MaxZoom*100).ToString(CultureInfo.InvariantCulture);
                }
            }

            return temp;
        }

    }
}
