using System.Runtime.InteropServices;
using System.Windows.Media;

namespace DalroVio.Windows.Input
{
    /// <summary>
    /// Mouse helpers that work while WPF does not report the mouse (during a drag and drop the
    /// input system holds no position): the cursor is read from the system.
    /// </summary>
    public static class Mouse
    {
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetCursorPos(out DalroVio.Windows.NativeLibraries.Point point);

        /// <summary>
        /// Gets the cursor position relative to the given visual (in its device-independent
        /// coordinates).
        /// </summary>
        public static System.Windows.Point GetCursorPosition(Visual relativeTo)
        {
            GetCursorPos(out DalroVio.Windows.NativeLibraries.Point point);

            return relativeTo.PointFromScreen(new System.Windows.Point(point.X, point.Y));
        }
    }
}
