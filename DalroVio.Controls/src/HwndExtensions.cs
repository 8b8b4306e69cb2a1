using System;
using System.Windows;
using System.Windows.Interop;

namespace DalroVio.Controls
{
    public static class HwndExtensions
    {
        /// <summary>
        /// Gets the WPF window a native window handle belongs to; false when the handle is not one of
        /// this application's WPF windows.
        /// </summary>
        public static bool TryGetWindow(this IntPtr hwnd, out Window window)
        {
            window = hwnd == IntPtr.Zero ? null : HwndSource.FromHwnd(hwnd)?.RootVisual as Window;
            return window != null;
        }
    }
}
