/*
 * A lookless control that exposes three strings for its template to display: a text, a description
 * and a button caption, each defaulting to an empty string. Calling Confirm raises the bubbling
 * ConfirmUnpatching routed event, so ancestors decide what confirming does; the control itself
 * changes no state.
 */
using System.Windows;
using System.Windows.Controls;

namespace Armonia.Workspace.Controls
{
    public class ItemMismatchPopup : Control
    {
        public static readonly DependencyProperty TextProperty;
        public static readonly DependencyProperty DescriptionProperty;
        public static readonly DependencyProperty ButtonTextProperty;

        /// <summary>
        /// Registered with Bubble routing in the static constructor, so handlers on this control
        /// run first and handlers on its ancestors run after them.
        /// </summary>
        public static readonly RoutedEvent ConfirmUnpatchingEvent;

        static ItemMismatchPopup()
        {
            TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(ItemMismatchPopup), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender));
            DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(ItemMismatchPopup), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender));
            ButtonTextProperty = DependencyProperty.Register("ButtonText", typeof(string), typeof(ItemMismatchPopup), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender));

            ConfirmUnpatchingEvent = EventManager.RegisterRoutedEvent("ConfirmUnpatching", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ItemMismatchPopup));
            // Makes the default style lookup use this type, so the template that shows the three
            // strings comes from the theme style keyed by ItemMismatchPopup.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ItemMismatchPopup), new FrameworkPropertyMetadata(typeof(ItemMismatchPopup)));
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        public string ButtonText
        {
            get => (string)GetValue(ButtonTextProperty);
            set => SetValue(ButtonTextProperty, value);
        }

        public event RoutedEventHandler ConfirmUnpatching
        {
            add { AddHandler(ConfirmUnpatchingEvent, value); }
            remove { RemoveHandler(ConfirmUnpatchingEvent, value); }
        }

        /// <summary>
        /// Raises the <see cref="ConfirmUnpatching"/> event
        /// </summary> 
        private void raiseConfirmUnpatchingEvent()
        {
            var args = new RoutedEventArgs(ConfirmUnpatchingEvent);
            RaiseEvent(args);
        }

        /// <summary>
        /// Takes no arguments and raises a fresh event on every call; repeated calls notify
        /// handlers repeatedly.
        /// </summary>
        public void Confirm()
        {
            raiseConfirmUnpatchingEvent();
        }
    }
}
