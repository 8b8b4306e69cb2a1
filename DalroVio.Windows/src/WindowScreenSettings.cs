using System.Windows;

namespace DalroVio.Windows
{
    /// <summary>
    /// Where a window stands on the screen: its state and, for the normal state, its location and size.
    /// Stored by the program between sessions and applied to its main window at start.
    /// </summary>
    public class WindowScreenSettings
    {
        public WindowScreenSettings(WindowState state, Point location, Size size)
        {
            State = state;
            Location = location;
            Size = size;
        }

        public WindowState State { get; private set; }

        /// <summary>
        /// Top-left corner of the window in its normal state.
        /// </summary>
        public Point Location { get; private set; }

        /// <summary>
        /// Size of the window in its normal state; an empty size keeps the window's own.
        /// </summary>
        public Size Size { get; private set; }
    }
}
