/*
 * A lookless control that holds a linked GPI object, a warning tooltip and visibility, a patching
 * popup and the patching button's tooltip and enabled state. Each of these is a dependency
 * property, so a template and bindings can read and set them. Its only behavior is forwarding.
 * Outside code calls the two public action methods when the patching button's drop-down opens or
 * closes, and each call raises a matching bubbling routed event from this control. Ancestors can
 * then react to the drop-down without holding a reference to the control.
 */
using DalroVio.Audio.Entities.GPI;
using System.Windows;
using System.Windows.Controls;

namespace Armonia.Workspace.Controls
{
    public class ControlKnobRubberBand : Control
    {
        /// <summary>
        /// These identifiers are assigned in the static constructor. Every registration there uses
        /// AffectsRender, so changing any of these values invalidates the control's rendering.
        /// </summary>
        public static readonly DependencyProperty LinkedGpiProperty;
        public static readonly DependencyProperty WarningToolTipProperty;
        public static readonly DependencyProperty WarningVisibilityProperty;
        public static readonly DependencyProperty PatchingPopupProperty;
        public static readonly DependencyProperty PatchingButtonToolTipProperty;
        public static readonly DependencyProperty PatchingButtonIsEnabledProperty;

        /// <summary>
        /// Identifies the <see cref="PatchingButtonDropDownOpened"/> routed event
        /// </summary>
        public static readonly RoutedEvent PatchingButtonDropDownOpenedEvent;

        /// <summary>
        /// Identifies the <see cref="PatchingButtonDropDownClosed"/> routed event
        /// </summary>
        public static readonly RoutedEvent PatchingButtonDropDownClosedEvent;

        /// <summary>
        /// Typed wrapper over LinkedGpiProperty. It is null until a value is set or bound.
        /// </summary>
        public IGpi LinkedGpi
        {
            get => (IGpi)GetValue(LinkedGpiProperty);
            set => SetValue(LinkedGpiProperty, value);
        }

        /// <summary>
        /// Gets/sets the warning tooltip
        /// </summary>
        public string WarningToolTip
        {
            get => (string)GetValue(WarningToolTipProperty);
            set => SetValue(WarningToolTipProperty, value);
        }

        /// <summary>
        /// Gets/sets the warning visibility
        /// </summary>
        public Visibility WarningVisibility
        {
            get => (Visibility)GetValue(WarningVisibilityProperty);
            set => SetValue(WarningVisibilityProperty, value);
        }

        /// <summary>
        /// Gets/sets the parent popup
        /// </summary>
        public object PatchingPopup
        {
            // The value is typed as object, so any popup or content object can be stored here. It
            // defaults to null.
            get { return GetValue(PatchingPopupProperty); }
            set { SetValue(PatchingPopupProperty, value); }
        }

        /// <summary>
        /// Gets/sets the tooltip
        /// </summary>
        public string PatchingButtonToolTip
        {
            get => (string)GetValue(PatchingButtonToolTipProperty);
            set => SetValue(PatchingButtonToolTipProperty, value);
        }

        /// <summary>
        /// Gets/sets if the button is active
        /// </summary>
        public bool PatchingButtonIsEnabled
        {
            // Defaults to true, so the patching button starts enabled unless a setter or binding
            // turns it off.
            get => (bool)GetValue(PatchingButtonIsEnabledProperty);
            set => SetValue(PatchingButtonIsEnabledProperty, value);
        }

        /// <summary>
        /// Occurs when the patching button has been opened
        /// </summary>
        public event RoutedEventHandler PatchingButtonDropDownOpened
        {
            add { AddHandler(PatchingButtonDropDownOpenedEvent, value); }
            remove { RemoveHandler(PatchingButtonDropDownOpenedEvent, value); }
        }

        /// <summary>
        /// Occurs when the patching button has been closed
        /// </summary>
        public event RoutedEventHandler PatchingButtonDropDownClosed
        {
            add { AddHandler(PatchingButtonDropDownClosedEvent, value); }
            remove { RemoveHandler(PatchingButtonDropDownClosedEvent, value); }
        }

        static ControlKnobRubberBand()
        {
            LinkedGpiProperty = DependencyProperty.Register("LinkedGpi", typeof(IGpi), typeof(ControlKnobRubberBand), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
            WarningToolTipProperty = DependencyProperty.Register("WarningToolTip", typeof(string), typeof(ControlKnobRubberBand), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender));
            // Visible by default, so the warning shows until something sets it to Collapsed or
            // Hidden.
            WarningVisibilityProperty = DependencyProperty.Register("WarningVisibility", typeof(Visibility), typeof(ControlKnobRubberBand), new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.AffectsRender));
            PatchingPopupProperty = DependencyProperty.Register("PatchingPopup", typeof(object), typeof(ControlKnobRubberBand), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
            PatchingButtonToolTipProperty = DependencyProperty.Register("PatchingButtonToolTip", typeof(string), typeof(ControlKnobRubberBand), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender));
            PatchingButtonIsEnabledProperty = DependencyProperty.Register("PatchingButtonIsEnabled", typeof(bool), typeof(ControlKnobRubberBand), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

            // Bubble routing sends both events from this control up through its ancestors, so a
            // container can handle them with a handler attached to itself.
            PatchingButtonDropDownOpenedEvent = EventManager.RegisterRoutedEvent("PatchingButtonDropDownOpened", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ControlKnobRubberBand));
            PatchingButtonDropDownClosedEvent = EventManager.RegisterRoutedEvent("PatchingButtonDropDownClosed", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ControlKnobRubberBand));
            // Points the default style lookup at this type, so the control's look comes from the
            // theme style keyed by ControlKnobRubberBand rather than the base Control style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ControlKnobRubberBand), new FrameworkPropertyMetadata(typeof(ControlKnobRubberBand)));
        }

        /// <summary>
        /// Raises the <see cref="PatchingButtonDropDownOpened"/> event
        /// </summary> 
        private void raisePatchingButtonDropDownOpenedEvent()
        {
            // The args carry only the routed event. RaiseEvent marks this control as the source.
            var args = new RoutedEventArgs(PatchingButtonDropDownOpenedEvent);
            RaiseEvent(args);
        }

        /// <summary>
        /// Public entry point for the opened notification. The sender argument is not passed on, so
        /// handlers always see this control as the source, whoever made the call.
        /// </summary>
        public void PatchingButtonDropDownOpenedAction(object sender)
        {
            raisePatchingButtonDropDownOpenedEvent();
        }

        /// <summary>
        /// Raises the <see cref="PatchingButtonDropDownClosed"/> event
        /// </summary> 
        private void raisePatchingButtonDropDownClosedEvent()
        {
            var args = new RoutedEventArgs(PatchingButtonDropDownClosedEvent);
            RaiseEvent(args);
        }

        /// <summary>
        /// Counterpart of the opened action. Each call raises one closed event, so calling it twice
        /// notifies handlers twice.
        /// </summary>
        public void PatchingButtonDropDownClosedAction(object sender)
        {
            raisePatchingButtonDropDownClosedEvent();
        }
    }
}
