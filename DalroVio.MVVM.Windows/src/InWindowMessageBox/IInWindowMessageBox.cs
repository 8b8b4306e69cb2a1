using System;
using System.Windows;

namespace DalroVio.MVVM.Windows.InWindowMessageBox
{
    /// <summary>
    /// Represents an in window message box that has no knowledge of the result.
    /// </summary>
    public interface IInWindowMessageBox
    {
        /// <summary>
        /// Occurs when the message box has been closed.
        /// </summary>
        event EventHandler Closed;

        /// <summary>
        /// Gets the vertical alignment of the message box when placed into a parent.
        /// </summary>
        VerticalAlignment VerticalAlignment { get; }

        /// <summary>
        /// Gets the horizontal alignment of the message box when placed into a parent.
        /// </summary>
        HorizontalAlignment HorizontalAlignment { get; }

        /// <summary>
        /// Forces the in window message box to close and return a default result.
        /// </summary>
        void ForceClose();
    }
}
