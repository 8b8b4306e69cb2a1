/*
 * Event arguments reporting a change through its old and new values.
 */
using System;

namespace DalroVio.Events
{
    public class UpdatedEventArgs<T> : EventArgs
    {
        public T NewValue { get; }
        public T OldValue { get; }

        /// <summary>
        /// The old value comes first, so swapped arguments would invert the reported change.
        /// </summary>
        public UpdatedEventArgs(T oldValue, T newValue)
        {
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }

    }
}
