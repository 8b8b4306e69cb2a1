/*
 * A WPF toggle button with a lamp, a blink flag and optional confirmation. Its toggle state is
 * kept in step with a two-way bindable nullable bool. It also mirrors a read-only blink-sync flag
 * taken from the global BlinkManager instance. The button listens to that manager only while
 * loaded and refreshes its copy on each of the manager's property changes. When the popup flag is
 * on, both mouse and Enter/Space toggles are routed through a Yes/No warning box resolved from
 * Caliburn.Micro's IoC container, and the state flips only on Yes.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Input;

using System.Windows.Media.Effects;
using DalroVio.Controls.Extensions;
using DalroVio.Controls;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.MessageBoxes;

using DalroVio.Controls.AttachedProperties.UIElement;

namespace DalroVio.Controls
{
    public class LightedToggleButton : ToggleButton
    {
        public static readonly DependencyProperty LightBrushProperty = DependencyProperty.Register("LightBrush", typeof(Brush), typeof(LightedToggleButton), new FrameworkPropertyMetadata(Brushes.Green, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Any change of IsBlinking, on any instance, asks the global BlinkManager to recompute its
        /// synchronisation.
        /// </summary>
        public static readonly DependencyProperty IsBlinkingProperty = DependencyProperty.Register("IsBlinking", typeof(bool), typeof(LightedToggleButton), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, onIsBlinkingChanged));

        public static readonly DependencyProperty IsPopupAbilitatedProperty = DependencyProperty.Register("IsPopupAbilitated", typeof(bool), typeof(LightedToggleButton), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty PopupMessageProperty = DependencyProperty.Register("PopupMessage", typeof(string), typeof(LightedToggleButton), new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty PopupTitleProperty = DependencyProperty.Register("PopupTitle", typeof(string), typeof(LightedToggleButton), new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender));


        /// <summary>
        /// The default is read from the global BlinkManager once, when the type is initialised;
        /// each button then refreshes its own value on Loaded and on manager changes. Only this
        /// class can write it, through the key.
        /// </summary>
        public static readonly DependencyPropertyKey GlobalBlinkSynchPropertyKey = DependencyProperty.RegisterReadOnly("GlobalBlinkSynch", typeof(bool), typeof(LightedToggleButton), new FrameworkPropertyMetadata(BlinkManager.GlobalInstance.GlobalBlinkSynch, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty GlobalBlinkSynchProperty = GlobalBlinkSynchPropertyKey.DependencyProperty;

        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(LightedToggleButton), new PropertyMetadata(new CornerRadius()));

        /// <summary>
        /// The value the button toggles: a change shows in IsChecked, and toggling writes IsChecked back (two-way by default).
        /// </summary>
        public static readonly DependencyProperty BoundPropertyProperty = DependencyProperty.Register("BoundProperty", typeof(bool?), typeof(LightedToggleButton), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, onBoundPropertyChanged));

        /// <summary>
        /// Whether the button's light is lit.
        /// </summary>
        public static readonly DependencyProperty LighterProperty = DependencyProperty.Register("Lighter", typeof(bool), typeof(LightedToggleButton), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        public bool? BoundProperty
        {
            get => (bool?)GetValue(BoundPropertyProperty);
            set => SetValue(BoundPropertyProperty, value);
        }

        public bool Lighter
        {
            get => (bool)GetValue(LighterProperty);
            set => SetValue(LighterProperty, value);
        }

        /// <summary>
        /// Copies a new bound value into IsChecked, skipping the write when the two already match.
        /// This guard and the checks in OnChecked and OnUnchecked stop the two properties from
        /// re-triggering each other. A bound null leaves IsChecked null, the indeterminate state.
        /// </summary>
        private static void onBoundPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var button = (LightedToggleButton)d;
            if (button.IsChecked != (bool?)e.NewValue)
                button.IsChecked = (bool?)e.NewValue;
        }

        protected override void OnChecked(RoutedEventArgs e) {
            base.OnChecked(e);
            // SetCurrentValue rather than SetValue, so a binding on BoundProperty is kept and the
            // value flows back through it. Example: a click makes IsChecked true, BoundProperty is
            // set to true, and the callback then sees equal values and stops.
            if (BoundProperty != true)
                SetCurrentValue(BoundPropertyProperty, true);
        }

        protected override void OnUnchecked(RoutedEventArgs e) {
            base.OnUnchecked(e);
            if (BoundProperty != false)
                SetCurrentValue(BoundPropertyProperty, false);
        }

        /// <summary>
        /// Gets or sets the corner radius of the button.
        /// </summary>
        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public Brush LightBrush
        {
            get { return (Brush)GetValue(LightBrushProperty); }
            set { SetValue(LightBrushProperty, value);  }
        }

        public string PopupTitle {
            get => (string)GetValue(PopupTitleProperty);
            set => SetValue(PopupTitleProperty, value);
        }

        public string PopupMessage {
            get => (string)GetValue(PopupMessageProperty);
            set => SetValue(PopupMessageProperty, value);
        }

        public bool IsPopupAbilitated {
            get => (bool)GetValue(IsPopupAbilitatedProperty);
            set => SetValue(IsPopupAbilitatedProperty, value);
        }

        /// <summary>
        /// Returns the GlobalBlinkSynchronization.
        /// </summary>
        public bool GlobalBlinkSynch
        {
            get => (bool)GetValue(GlobalBlinkSynchProperty);
            // Private so the value only follows the BlinkManager and can't be set from outside.
            private set
            {
                SetValue(GlobalBlinkSynchPropertyKey, value);
            }
        }

        public bool IsBlinking
        {
            get { return (bool)GetValue(IsBlinkingProperty); }
            set { SetValue(IsBlinkingProperty, value); }
        }

        static LightedToggleButton() {
            // Points the default style lookup at this type, so the control's look comes from its
            // themed style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LightedToggleButton), new FrameworkPropertyMetadata(typeof(LightedToggleButton)));
        }

        public LightedToggleButton() {
            Loaded += LightedToggleButton_Loaded;
            Unloaded += LightedToggleButton_Unloaded;
        }

        private void LightedToggleButton_Unloaded(object sender, RoutedEventArgs e) {
            // Detaches from the global manager so the long-lived instance holds no handler on an
            // unloaded button.
            BlinkManager.GlobalInstance.PropertyChanged -= SyncBlinkManager_PropertyChanged;
        }

        private void LightedToggleButton_Loaded(object sender, RoutedEventArgs e) {
            // Re-subscribes on every Loaded, because Unloaded removed the handler. The value is
            // re-read here since changes made while the button was unloaded were missed.
            BlinkManager.GlobalInstance.PropertyChanged += SyncBlinkManager_PropertyChanged;
            GlobalBlinkSynch = BlinkManager.GlobalInstance.GlobalBlinkSynch;
        }

        private void SyncBlinkManager_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            // Re-reads the flag on every property change of the manager, whatever the property
            // name.
            GlobalBlinkSynch = BlinkManager.GlobalInstance.GlobalBlinkSynch;
        }

        private static void onIsBlinkingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            BlinkManager.GlobalInstance.RefreshSynch();
        }

        protected override void OnKeyDown(KeyEventArgs e) {
            if (e.Key == Key.Enter || e.Key == Key.Space) {
                // Enter or Space only count while keyboard focus is within the button; other keys
                // fall through to the base handler.
                if (IsKeyboardFocusWithin) {
                    // With the popup off, the toggle happens at once. Otherwise the warning box
                    // defaults to No, and the state flips only on Yes.
                    if (!IsPopupAbilitated || Caliburn.Micro.IoC.Get<ShowAdvancedMessageBox>().Invoke(PopupMessage, PopupTitle, AdvancedMessageBoxButton.YesNo, MessageBoxImage.Warning, AdvancedMessageBoxResult.No) == AdvancedMessageBoxResult.Yes) {
                        IsChecked = !IsChecked;
                    }
                    // Marked handled and returned before base.OnKeyDown, so the base key handling
                    // does not run for these keys whether or not the toggle happened.
                    e.Handled = true;
                    return;
                }
            }

            base.OnKeyDown(e);
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e) {
            // Marking the preview event handled also marks the bubbling MouseLeftButtonDown as
            // handled, which keeps the base button from clicking. The confirmed toggle below is
            // then the only state change.
            if(IsPopupAbilitated) {
                var result = Caliburn.Micro.IoC.Get<ShowAdvancedMessageBox>().Invoke(PopupMessage, PopupTitle, AdvancedMessageBoxButton.YesNo, MessageBoxImage.Warning, AdvancedMessageBoxResult.No);
                if(result == AdvancedMessageBoxResult.Yes) {
                    // GetValueOrDefault treats an indeterminate null as false, so confirming from
                    // null checks the button.
                    IsChecked = !IsChecked.GetValueOrDefault();
                }
                e.Handled = true;
            }

            base.OnPreviewMouseLeftButtonDown(e);
        }
    }

}
