using DalroVio.USB;
using DalroVio.Windows.Extensions;
using System;
using System.Windows;
using System.Windows.Interop;

namespace DalroVio.Windows
{
    /// <summary>
    /// UsbNotificationHelper class.
    /// </summary>
    public static class UsbNotificationHelper
    {
        /// <summary>
        /// Notification handle property.
        /// </summary>
        private static readonly DependencyProperty NotificationHandleProperty = DependencyProperty.RegisterAttached("NotificationHandle", typeof(IntPtr), typeof(UsbNotificationHelper), new PropertyMetadata(IntPtr.Zero));

        /// <summary>
        /// Get notification handle.
        /// </summary>
        /// <param name="dependencyObject">The <see cref="DependencyObject"/>.</param>
        /// <returns>Notification handle.</returns>
        private static IntPtr getNotificationHandle(DependencyObject dependencyObject)
        {
            // The attached property defaults to IntPtr.Zero, so a window that never registered
            // reads as not listening.
            return (IntPtr)dependencyObject.GetValue(NotificationHandleProperty);
        }

        /// <summary>
        /// Set notification handle.
        /// </summary>
        /// <param name="dependencyObject">The <see cref="DependencyObject"/>.</param>
        /// <param name="value">The pointer to add to <see cref="NotificationHandleProperty"/>.</param>
        private static void setNotificationHandle(DependencyObject dependencyObject, IntPtr value)
        {
            // Storing IntPtr.Zero marks the window as no longer registered.
            dependencyObject.SetValue(NotificationHandleProperty, value);
        }

        /// <summary>
        /// Try to start listening for USB notifications.
        /// </summary>
        /// <param name="window">The <see cref="Window"/>.</param>
        /// <returns>True, if the notification was successful. Otherwise, false.</returns>
        public static bool TryStartListeningForUsbNotifications(Window window)
        {
            // Any earlier registration is stopped first, so repeated calls do not stack hooks on
            // one window. The handle is stored only after registration and the hook both succeed.
            // A window without a source, or a failed registration, leaves the window with no
            // stored handle.
            if (window == null)
            {
                // The result is false.
                return false;
            }

            // Stop listening for USB notifications.
            TryStopListeningForUsbNotifications(window);

            // Try to obtain the source for the specified window.
            if (!window.TryGetHwndSource(out HwndSource hwndSource))
            {
                // The result is false.
                return false;
            }

            // Try to start listening for USB notifications for the specified device.
            if (!UsbNotification.TryRegisterUsbDeviceNotification(hwndSource.Handle, out IntPtr notificationHandle))
            {
                // The result is false.
                return false;
            }

            // Add the hook.
            hwndSource.AddHook(new HwndSourceHook(UsbNotification.Hook));

            // Set the notification handle.
            setNotificationHandle(window, notificationHandle);

            // The result is true.
            return true;
        }

        /// <summary>
        /// Try to stop listening for USB notifications.
        /// </summary>
        /// <param name="window">The <see cref="Window"/>.</param>
        /// <returns>True, if the notification was successful. Otherwise, false.</returns>
        public static bool TryStopListeningForUsbNotifications(Window window)
        {
            // Stopping is idempotent. A zero handle means nothing is registered, so the result is
            // true. If unregistering fails, the stored handle is kept so a later call can try
            // again. Once the handle is released, a window without a source still counts as
            // success. The hook is removed with a new delegate to the same static method, which
            // equals the one added, so RemoveHook finds it.
            if (window == null)
            {
                // The result is false.
                return false;
            }

            // Get the notification handle.
            IntPtr notificationHandle = getNotificationHandle(window);

            // If there is no notification handle, then:
            if (notificationHandle == IntPtr.Zero)
            {
                // The result is true.
                return true;
            }

            // Try to stop listening for USB notifications for the specified device.
            if (!UsbNotification.TryUnregisterUsbDeviceNotification(notificationHandle))
            {
                // The result is false.
                return false;
            }

            // Set the notification handle.
            setNotificationHandle(window, IntPtr.Zero);

            // Try to obtain the source for the specified window.
            if (!window.TryGetHwndSource(out HwndSource hwndSource))
            {
                // The result is true.
                return true;
            }

            // Remove the hook.
            hwndSource.RemoveHook(new HwndSourceHook(UsbNotification.Hook));

            // The result is true.
            return true;
        }
    }
}
