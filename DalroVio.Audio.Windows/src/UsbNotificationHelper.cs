/*
 * Ties USB device notifications to a WPF window. Starting registers the window's native handle for
 * those notifications, adds the notification hook to its message source, and stores the returned
 * registration handle on the window in an attached property. Stopping reads that stored handle,
 * unregisters it, resets it to zero and removes the hook. Starting first calls stop to release any
 * earlier registration.
 */
using DalroVio.Controls.Extensions;
using DalroVio.Network;
using DalroVio.USB;
using System;
using System.Windows;

namespace DalroVio.Audio.Windows;

public static class UsbNotificationHelper
{
    /// <summary>
    /// Per-window registration handle; its default of zero means the window is not registered.
    /// </summary>
    private static readonly DependencyProperty NotificationHandleProperty =
        DependencyProperty.RegisterAttached
        (
            "NotificationHandle",
            typeof(IntPtr),
            typeof(UsbNotificationHelper),
            new PropertyMetadata(IntPtr.Zero)
        );

    private static IntPtr getNotificationHandle(DependencyObject dependencyObject)
    {
        return (IntPtr)dependencyObject.GetValue(NotificationHandleProperty);
    }

    private static void setNotificationHandle(DependencyObject dependencyObject, IntPtr value)
    {
        dependencyObject.SetValue(NotificationHandleProperty, value);
    }

    public static bool TryStartListeningForUsbNotifications(Window window)
    {
        if (window is null)
        {
            return false;
        }

        // Releases any earlier registration before registering again; the result is ignored.
        TryStopListeningForUsbNotifications(window);

        if (window.TryGetHwndSource(out var source) == false)
        {
            return false;
        }

        if (UsbNotification.TryRegisterUsbDeviceNotification(source.Handle, out IntPtr value) == false)
        {
            return false;
        }

        source.AddHook(UsbNotification.Hook);

        // Stored only after registration and hook both succeed, so stop can find it later.
        setNotificationHandle(window, value);

        return true;
    }

    public static bool TryStopListeningForUsbNotifications(Window window)
    {
        if (window is null)
        {
            return false;
        }

        var notificationHandle = getNotificationHandle(window);

        // Nothing was registered, so there is nothing to undo and stopping counts as success.
        if (notificationHandle == IntPtr.Zero)
        {
            return true;
        }

        if (UsbNotification.TryUnregisterUsbDeviceNotification(notificationHandle) == false)
        {
            return false;
        }

        // Cleared right after unregistering, so a second stop returns early.
        setNotificationHandle(window, IntPtr.Zero);

        if (window.TryGetHwndSource(out var source) == false)
        {
            // The registration is already gone, so a missing message source still counts as
            // success.
            return true;
        }

        source.RemoveHook(UsbNotification.Hook);

        return true;
    }
}
