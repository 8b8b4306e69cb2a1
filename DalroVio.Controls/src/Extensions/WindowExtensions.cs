using System.Windows;
using System.Windows.Interop;

namespace DalroVio.Controls.Extensions
{
    public static class WindowExtensions
    {
        /// <summary>
        /// Gets the native source of the window; false while the window has no handle yet.
        /// </summary>
        public static bool TryGetHwndSource(this Window window, out HwndSource hwndSource)
        {
            hwndSource = window == null ? null : PresentationSource.FromVisual(window) as HwndSource;
            return hwndSource != null;
        }
    }
}
