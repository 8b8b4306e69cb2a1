using System;
using System.Runtime.InteropServices;
using DalroVio.Windows;
using DalroVio.Windows.NativeLibraries;
using Monitor = DalroVio.Windows.Monitor;

namespace DalroVio.Controls
{
    public class WindowResizeHelper
    {
        #region Native

        private const int WM_GETMINMAXINFO = 0x0024;

        /// <summary>
        /// Structure that defines the size and position information for a window
        /// </summary>
        private struct MinMaxInfo
        {
            private readonly Point Reserved;

            /// <summary>
            /// The maximized size of the window.
            /// </summary>
            public Point MaxSize;

            /// <summary>
            /// The maximized position of the top-left corner of the window.
            /// </summary>
            public Point MaxPosition;

            /// <summary>
            /// The minimum tracking size of the window.
            /// </summary>
            public Point MinTrackSize;

            /// <summary>
            /// The maximum tracking size of the window.
            /// </summary>
            public Point MaxTrackSize;
        }

        /// <summary>
        /// Reads the WM_GETMINMAXINFO data from lParam, applies the maximized size of the monitor the window belongs to and writes it back
        /// </summary>
        private static void getMinMaxInfo(IntPtr window, IntPtr lParam)
        {
            Monitor? currentMonitor = Monitor.GetMonitorFromWindow(window, Monitor.MonitorOptions.MONITOR_DEFAULTTONEAREST);
            Monitor? primaryMonitor = Monitor.GetPrimaryMonitor();

            int width;
            int height;
            int monitorTop;
            int monitorLeft;

            // With no monitor for the window, the primary monitor supplies both position and size;
            // with neither monitor, the system's defaults are left untouched.
            if (currentMonitor == null)
            {
                if (primaryMonitor != null)
                {
                    monitorLeft = (int)primaryMonitor.WorkingArea.Left;
                    monitorTop = (int)primaryMonitor.WorkingArea.Top;

                    width = (int)primaryMonitor.WorkingArea.Width;
                    height = (int)primaryMonitor.WorkingArea.Height;
                }
                else
                    return;
            }
            else
            {
                // Position always comes from the primary monitor's working area, even when the
                // window sits on another monitor; only width and height follow the current
                // monitor.
                if (primaryMonitor != null)
                {
                    monitorLeft = (int)primaryMonitor.WorkingArea.Left;
                    monitorTop = (int)primaryMonitor.WorkingArea.Top;
                }
                else
                {
                    monitorLeft = 0;
                    monitorTop = 0;
                }


                width = (int)currentMonitor.WorkingArea.Width;
                height = (int)currentMonitor.WorkingArea.Height;
            }

            // lParam points at the MINMAXINFO the system filled in; the copy carries the system's
            // defaults, so only the fields set below change.
            MinMaxInfo minMaxInfo = (MinMaxInfo)Marshal.PtrToStructure(lParam, typeof(MinMaxInfo))!;

            // MaxSize equals the working area, so the maximised window stops at the taskbar
            // instead of covering it.
            minMaxInfo.MaxPosition.X = monitorLeft;
            minMaxInfo.MaxPosition.Y = monitorTop;
            minMaxInfo.MaxSize.X = width;
            minMaxInfo.MaxSize.Y = height;
            // Capping the tracking size too keeps a drag-resize from growing past the working
            // area.
            minMaxInfo.MaxTrackSize.X = width;
            minMaxInfo.MaxTrackSize.Y = height;

            try
            {
                // Writing back through lParam is what makes the system use the new limits; the
                // struct has only blittable fields, so overwriting leaves nothing to free.
                Marshal.StructureToPtr(minMaxInfo, lParam, true);
            }
            catch
            {
                try
                {
                    Marshal.StructureToPtr((object)minMaxInfo, lParam, true);
                }
                catch
                {
                    // ignored
                }
            }
        }

        #endregion

        #region Hook

        internal static IntPtr Hook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_GETMINMAXINFO)
            {
                getMinMaxInfo(hwnd, lParam);
            }

            // handled is never set, so the message still reaches default processing after the
            // write.
            return IntPtr.Zero;
        }

        #endregion
    }
}
