using System;

namespace DalroVio.Controls.DragDrop
{
    /// <summary>
    /// Provides access to an unhandled exception that occurred during drag/ drop operation.
    /// </summary>
    public sealed class UnhandledDragDropExceptionEventArgs : EventArgs
    {
        readonly Exception m_Exception;

        /// <summary>
        /// Gets the unhandled exception.
        /// </summary>
        /// <returns>The unhandled exception.</returns>
        public Exception Exception => m_Exception;

        /// <summary>
        /// Gets or sets a value that indicates whether the unhandled exception has been handled.
        /// </summary>
        /// <returns>true if the unhandled exception has been handled; otherwise, false.</returns>
        public bool Handled { get; set; }

        /// <summary>
        /// Only code in this assembly can create these arguments, so handlers receive them but
        /// cannot raise their own.
        /// </summary>
        internal UnhandledDragDropExceptionEventArgs(Exception exc)
        {
            // Rejecting null here means handlers can always read Exception without a null check.
            if (exc == null)
                throw new ArgumentNullException("exc");
            this.m_Exception = exc;
        }
    }
}
