/*
 * A single element marked with MainPopupProtectionLayer is made visible while any popup marked
 * with ProtectOutsideClicks is open, and hidden otherwise. Each opted-in popup reports its Opened
 * and Closed events to one static helper. The helper tracks open popups and the layer through weak
 * references and recomputes the layer's visibility after each change. Marking a new layer hides
 * the old one and replaces the helper, which starts with an empty list. Popup events that arrive
 * before any layer is marked are dropped.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Linq;

namespace DalroVio.Controls.AttachedBehaviours.Popups
{
    public static class PopupHelpers
    {
        /// <summary>
        /// This helper is shared by every popup and window in the process. It is null until an
        /// element gets MainPopupProtectionLayer set to true, so the null-conditional calls below
        /// do nothing until then.
        /// </summary>
        static MainPopupProtectionLayerHelper m_mainPopupProtectionLayer;

        static void popup_Closed(object sender, EventArgs e)
        {
            m_mainPopupProtectionLayer?.OnPopupClose((Popup)sender);
        }

        static void popup_Opened(object sender, EventArgs e)
        {
            m_mainPopupProtectionLayer?.OnPopupOpen((Popup)sender);
        }

        class MainPopupProtectionLayerHelper
        {
            /// <summary>
            /// Weak references keep the layer and popups collectable, so the helper must handle
            /// targets that have disappeared.
            /// </summary>
            readonly System.WeakReference<FrameworkElement> m_framework;
            readonly List<System.WeakReference<Popup>> m_popups;
            public FrameworkElement Framework
            {
                get
                {
                    if (!m_framework.TryGetTarget(out var framework))
                        return null;
                    return framework;
                }
            }
            public MainPopupProtectionLayerHelper(FrameworkElement framework)
            {
                // The layer starts hidden because the helper's popup list starts empty, even if
                // popups are already open.
                framework.Visibility = Visibility.Hidden;

                m_framework = new System.WeakReference<FrameworkElement>(framework);
                m_popups = new List<System.WeakReference<Popup>>();
            }

            void updateVisibility()
            {
                var framework = Framework;
                if (framework == null)
                    return;

                // For example, with two popups open the count is 2 and the layer is Visible. After
                // both Closed events, the count is 0 and the layer is Hidden.
                var newValue = m_popups.Count > 0 ? Visibility.Visible : Visibility.Hidden;

                if (framework.Visibility != newValue)
                    framework.Visibility = newValue;
            }

            public void OnPopupClose(Popup sender)
            {
                // This drops the closing popup together with any entries whose popup has been
                // collected.
                m_popups.RemoveAll(x => !x.TryGetTarget(out var popup) || popup == sender);

                updateVisibility();
            }
            public void OnPopupOpen(Popup sender)
            {
                // The duplicate check means a second Opened without a Closed in between adds
                // nothing, so a single Closed removes the popup.
                if (!m_popups.Any(x => x.TryGetTarget(out var popup) && popup == sender))
                    m_popups.Add(new System.WeakReference<Popup>(sender));

                // Dead entries are pruned here so collected popups cannot keep the layer visible.
                m_popups.RemoveAll(x => !x.TryGetTarget(out _));

                updateVisibility();
            }
        }

        static void OnMainPopupProtectionLayerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Attaching the property to anything other than a FrameworkElement throws instead of
            // being ignored.
            if (!(d is FrameworkElement framework))
                throw new InvalidOperationException("MainPopupProtectionLayer must be attached to a framework element");

            // Setting the value to false changes nothing: the helper stays in place and the layer
            // keeps its current visibility.
            if (!(bool)e.NewValue)
                return;

            // The previous layer is hidden so that only the newest element reacts to popups.
            // Popups that are open at this moment are not counted by the new helper until they
            // open again.
            if (m_mainPopupProtectionLayer is {} current && current.Framework is {} oldProtectedScreenBaseArea)
                oldProtectedScreenBaseArea.Visibility = Visibility.Hidden;
            m_mainPopupProtectionLayer = new MainPopupProtectionLayerHelper(framework);
        }

        public static readonly DependencyProperty ProtectOutsideClicksProperty =
            DependencyProperty.RegisterAttached("ProtectOutsideClicks", typeof(bool), typeof(PopupHelpers), new PropertyMetadata(OnProtectOutsideClicks));

        static void OnProtectOutsideClicks(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is Popup popup))
                return;

            // True subscribes the popup's Opened and Closed events to the shared helper, and false
            // unsubscribes them.
            if ((bool)e.NewValue)
            {
                popup.Opened += popup_Opened;
                popup.Closed += popup_Closed;
                return;
            }

            popup.Opened -= popup_Opened;
            popup.Closed -= popup_Closed;
        }

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static bool GetPopupProtectionLayer(FrameworkElement element)
        {
            // These accessors read and write MainPopupProtectionLayerProperty, the same property
            // whose change callback creates the helper.
            return (bool)element.GetValue(MainPopupProtectionLayerProperty);
        }

        [AttachedPropertyBrowsableForType(typeof(Popup))]
        public static bool GetProtectOutsideClicks(Popup element)
        {
            return (bool)element.GetValue(ProtectOutsideClicksProperty);
        }

        /// <summary>
        /// Only a change to true creates a new helper; the default is false.
        /// </summary>
        public static readonly DependencyProperty MainPopupProtectionLayerProperty =
            DependencyProperty.RegisterAttached("MainPopupProtectionLayer", typeof(bool), typeof(PopupHelpers),
                new PropertyMetadata(false, OnMainPopupProtectionLayerChanged));

        public static void SetPopupProtectionLayer(FrameworkElement element, bool value)
        {
            element.SetValue(MainPopupProtectionLayerProperty, value);
        }

        public static void SetProtectOutsideClicks(Popup element, bool value)
        {
            element.SetValue(ProtectOutsideClicksProperty, value);
        }
    }
}
