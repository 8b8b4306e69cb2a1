/*
 * Event arguments wrapping one value fixed at construction.
 */
using System;

namespace DalroVio.Events
{
    public class EventArgsWrapper<T> : EventArgs
    {
        public T Value { get; }

        public EventArgsWrapper(T value)
        {
            this.Value = value;
        }

        public override string ToString()
        {
            // A value of 5 prints as "{Wrapped 5}", and null prints as "{Wrapped <null>}".
            return "{Wrapped " + (this.Value != null ? this.Value.ToString() : "<null>") + "}";
        }

    }
}
