using System;
using System.Runtime.InteropServices;

namespace DalroVio.USB
{
	/// <summary>
	/// Windows notifications of USB devices plugged in or removed, delivered to a window as WM_DEVICECHANGE:
	/// register the window handle, add <see cref="Hook"/> to the window's message hooks, and listen to
	/// <see cref="DeviceArrived"/> / <see cref="DeviceRemoved"/>. Off Windows nothing can be registered.
	/// </summary>
	public static class UsbNotification
	{
		private const int WM_DEVICECHANGE = 0x0219;
		private const int DBT_DEVICEARRIVAL = 0x8000;
		private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
		private const int DBT_DEVTYP_DEVICEINTERFACE = 5;
		private const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;
		private static readonly Guid GUID_DEVINTERFACE_USB_DEVICE = new Guid("A5DCBF10-6530-11D2-901F-00C04FB951ED");

		[StructLayout(LayoutKind.Sequential)]
		private struct DevBroadcastDeviceInterface
		{
			public int Size;
			public int DeviceType;
			public int Reserved;
			public Guid ClassGuid;
			public short Name;
		}

		[DllImport("user32.dll", SetLastError = true)]
		private static extern IntPtr RegisterDeviceNotification(IntPtr recipient, ref DevBroadcastDeviceInterface notificationFilter, int flags);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool UnregisterDeviceNotification(IntPtr handle);

		/// <summary>
		/// A USB device was plugged in.
		/// </summary>
		public static event EventHandler DeviceArrived;

		/// <summary>
		/// A USB device was removed.
		/// </summary>
		public static event EventHandler DeviceRemoved;

		/// <summary>
		/// Registers the window <paramref name="windowHandle"/> for USB device notifications; the handle to give
		/// back to <see cref="TryUnregisterUsbDeviceNotification"/> is zero when this fails.
		/// </summary>
		public static bool TryRegisterUsbDeviceNotification(IntPtr windowHandle, out IntPtr notificationHandle)
		{
			notificationHandle = IntPtr.Zero;

			if (!OperatingSystem.IsWindows() || windowHandle == IntPtr.Zero)
				return false;

			var filter = new DevBroadcastDeviceInterface
			{
				Size = Marshal.SizeOf<DevBroadcastDeviceInterface>(),
				DeviceType = DBT_DEVTYP_DEVICEINTERFACE,
				ClassGuid = GUID_DEVINTERFACE_USB_DEVICE
			};

			notificationHandle = RegisterDeviceNotification(windowHandle, ref filter, DEVICE_NOTIFY_WINDOW_HANDLE);

			return notificationHandle != IntPtr.Zero;
		}

		public static bool TryUnregisterUsbDeviceNotification(IntPtr notificationHandle)
		{
			if (!OperatingSystem.IsWindows() || notificationHandle == IntPtr.Zero)
				return false;

			return UnregisterDeviceNotification(notificationHandle);
		}

		/// <summary>
		/// Window message hook (fits HwndSourceHook): raises <see cref="DeviceArrived"/> or <see cref="DeviceRemoved"/>
		/// for the USB device-interface changes and leaves every message to the other handlers.
		/// </summary>
		public static IntPtr Hook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			if (msg == WM_DEVICECHANGE && lParam != IntPtr.Zero && Marshal.ReadInt32(lParam, 4) == DBT_DEVTYP_DEVICEINTERFACE)
			{
				switch (wParam.ToInt32())
				{
					case DBT_DEVICEARRIVAL:
						DeviceArrived?.Invoke(null, EventArgs.Empty);
						break;
					case DBT_DEVICEREMOVECOMPLETE:
						DeviceRemoved?.Invoke(null, EventArgs.Empty);
						break;
				}
			}

			return IntPtr.Zero;
		}
	}
}
