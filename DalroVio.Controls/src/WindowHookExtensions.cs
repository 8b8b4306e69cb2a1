using System.Windows;
using System.Windows.Interop;
using DalroVio.Controls.Extensions;

namespace DalroVio.Controls
{
    public static class WindowHookExtensions
    {
        /// <summary>
        /// Adds a hook to the native message loop of the window; does nothing while it has no handle.
        /// </summary>
        public static void AddHook(this Window window, HwndSourceHook hook)
        {
            if (window.TryGetHwndSource(out var hwndSource))
            {
                hwndSource.AddHook(hook);
            }
        }

        public static void RemoveHook(this Window window, HwndSourceHook hook)
        {
            if (window.TryGetHwndSource(out var hwndSource))
            {
                hwndSource.RemoveHook(hook);
            }
        }
    }
}
