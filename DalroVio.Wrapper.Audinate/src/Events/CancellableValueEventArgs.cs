/*
 * Event data with one read-only value, plus the Cancel flag inherited from CancelEventArgs, which
 * is false until a handler sets it.
 */
using System.ComponentModel;

namespace DalroVio.Wrapper.Audinate.Events
{
    public sealed class CancellableValueEventArgs<T> : CancelEventArgs
    {
        public T Value { get; }

        public CancellableValueEventArgs(T value)
        {
            this.Value = value;
        }
    }
}
