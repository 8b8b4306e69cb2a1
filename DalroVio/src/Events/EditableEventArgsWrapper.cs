/*
 * Event arguments whose value stays settable after creation.
 */
using System;

namespace DalroVio.Events
{
    public class EditableEventArgsWrapper<T> : EventArgs
    {
        public T Value { get; set; }

    }
}
