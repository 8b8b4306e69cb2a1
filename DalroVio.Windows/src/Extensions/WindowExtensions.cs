using System.Windows;
using System.Windows.Interop;

namespace DalroVio.Windows.Extensions
{
    /// <summary>
    /// Native-side helpers for a <see cref="Window"/>.
    /// </summary>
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

        /// <summary>
        /// Places the window as the settings say: location and size of its normal state (an empty size keeps the
        /// window's own), then the state.
        /// </summary>
        public static void ApplyScreenSettings(this Window window, WindowScreenSettings settings)
        {
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Left = settings.Location.X;
            window.Top = settings.Location.Y;
            if (!settings.Size.IsEmpty && settings.Size.Width > 0 && settings.Size.Height > 0)
            {
                window.Width = settings.Size.Width;
                window.Height = settings.Size.Height;
            }
            window.WindowState = settings.State;
        }

        /// <summary>
        /// The window's state with the location and size of its normal state (its restore bounds while it is
        /// maximized or minimized).
        /// </summary>
        public static WindowScreenSettings GetScreenSettings(this Window window)
        {
            var bounds = window.WindowState == WindowState.Normal
                ? new Rect(window.Left, window.Top, window.ActualWidth, window.ActualHeight)
                : window.RestoreBounds;
            return new WindowScreenSettings(window.WindowState, bounds.TopLeft, bounds.Size);
        }
    }
}
