using System;
using System.Runtime.InteropServices;
using System.Windows;
using NativePoint = DalroVio.Windows.NativeLibraries.Point;

namespace DalroVio.Windows
{
    /// <summary>
    /// A display monitor: its whole area and its working area (the area less the task bar and
    /// docked bars), in device pixels of the virtual screen.
    /// </summary>
    public class Monitor
    {
        /// <summary>
        /// Which monitor to take when a window or point lies on none.
        /// </summary>
        public enum MonitorOptions : uint
        {
            MONITOR_DEFAULTTONULL = 0,
            MONITOR_DEFAULTTOPRIMARY = 1,
            MONITOR_DEFAULTTONEAREST = 2
        }

        private const uint MONITORINFOF_PRIMARY = 1;

        public IntPtr Handle { get; }

        public Rect Bounds { get; }

        public Rect WorkingArea { get; }

        public bool IsPrimary { get; }

        private Monitor(IntPtr handle, MonitorInfo info)
        {
            Handle = handle;
            Bounds = info.Monitor.ToRect();
            WorkingArea = info.Work.ToRect();
            IsPrimary = (info.Flags & MONITORINFOF_PRIMARY) != 0;
        }

        /// <summary>
        /// The monitor the window lies on (the one with the largest part of it); when it lies on
        /// none, the one <paramref name="options"/> names, or null.
        /// </summary>
        public static Monitor GetMonitorFromWindow(IntPtr window, MonitorOptions options)
        {
            return fromHandle(MonitorFromWindow(window, options));
        }

        /// <summary>
        /// The primary monitor (the one holding the virtual screen's origin), or null.
        /// </summary>
        public static Monitor GetPrimaryMonitor()
        {
            return fromHandle(MonitorFromPoint(new NativePoint(0, 0), MonitorOptions.MONITOR_DEFAULTTOPRIMARY));
        }

        private static Monitor fromHandle(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return null;

            var info = new MonitorInfo { Size = Marshal.SizeOf<MonitorInfo>() };
            return GetMonitorInfo(handle, ref info) ? new Monitor(handle, info) : null;
        }

        #region Native

        [StructLayout(LayoutKind.Sequential)]
        private struct NativeRect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            public Rect ToRect() => new Rect(Left, Top, Math.Max(0, Right - Left), Math.Max(0, Bottom - Top));
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MonitorInfo
        {
            public int Size;
            public NativeRect Monitor;
            public NativeRect Work;
            public uint Flags;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr MonitorFromWindow(IntPtr hwnd, MonitorOptions flags);

        [DllImport("user32.dll")]
        private static extern IntPtr MonitorFromPoint(NativePoint pt, MonitorOptions flags);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetMonitorInfo(IntPtr hMonitor, ref MonitorInfo lpmi);

        #endregion
    }
}
