using System;
using System.Windows.Input;

namespace DalroVio.Windows.Input
{
    /// <summary>
    /// Shows a cursor over the whole application while it lives: creating it overrides the mouse
    /// cursor, disposing it puts back the override that was in place before, so handlers can nest.
    /// Use on the UI thread.
    /// </summary>
    public sealed class CursorHandler : IDisposable
    {
        private readonly Cursor m_previous;
        private bool m_disposed;

        public CursorHandler(Cursor cursor)
        {
            m_previous = System.Windows.Input.Mouse.OverrideCursor;
            System.Windows.Input.Mouse.OverrideCursor = cursor;
        }

        /// <summary>
        /// Shows the wait cursor until the returned handler is disposed.
        /// </summary>
        public static IDisposable SetCursor()
        {
            return SetCursor(Cursors.Wait);
        }

        /// <summary>
        /// Shows <paramref name="cursor"/> until the returned handler is disposed.
        /// </summary>
        public static IDisposable SetCursor(Cursor cursor)
        {
            return new CursorHandler(cursor);
        }

        public void Dispose()
        {
            if (m_disposed)
                return;

            m_disposed = true;
            System.Windows.Input.Mouse.OverrideCursor = m_previous;
        }
    }
}
