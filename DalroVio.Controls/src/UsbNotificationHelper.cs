/*
 * Registers a WPF window's native handle for USB device notifications and attaches
 * UsbNotification.Hook to its message loop. The registration handle is stored in a private
 * attached property on the window. Starting first stops any earlier registration. Stopping
 * unregisters, clears the stored handle, then removes the hook, and a window with no stored handle
 * counts as already stopped.
 */
using DalroVio.Controls.Extensions;
using DalroVio.USB;
using System;
using System.Windows;

namespace DalroVio.Controls
{
    public static class UsbNotificationHelper
    {
        static nint getNotificationHandle(DependencyObject dependencyObject)
        {
            return (nint)dependencyObject.GetValue(NotificationHandleProperty);
        }
        static void setNotificationHandle(DependencyObject dependencyObject, nint value)
        {
            dependencyObject.SetValue(NotificationHandleProperty, value);
        }
        static readonly DependencyProperty NotificationHandleProperty =
            DependencyProperty.RegisterAttached("NotificationHandle", typeof(nint), typeof(UsbNotificationHelper), new PropertyMetadata(IntPtr.Zero));

        public static bool TryStartListeningForUsbNotifications(Window window)
        {
            if (window == null)
                return false;

            // Clearing any previous registration first keeps a second start from leaving the
            // earlier handle registered and the hook added twice.
            TryStopListeningForUsbNotifications(window);

            if (!window.TryGetHwndSource(out var hwndSource))
                return false;

            if (!UsbNotification.TryRegisterUsbDeviceNotification(hwndSource.Handle, out var pRegistrationHandle))
                return false;

            hwndSource.AddHook(UsbNotification.Hook);
            setNotificationHandle(window, pRegistrationHandle);

            return true;
        }

        public static bool TryStopListeningForUsbNotifications(Window window)
        {
            if (window == null)
                return false;

            var registrationHandle = getNotificationHandle(window);

            if (registrationHandle == IntPtr.Zero)
                return true;

            if (!UsbNotification.TryUnregisterUsbDeviceNotification(registrationHandle))
                return false;

            setNotificationHandle(window, IntPtr.Zero);

            // The stored handle is already cleared at this point, so a window whose HwndSource is
            // gone still reports success.
            if (!window.TryGetHwndSource(out var hwndSource))
                return true;

            hwndSource.RemoveHook(UsbNotification.Hook);

            return true;
        }
    }
}
