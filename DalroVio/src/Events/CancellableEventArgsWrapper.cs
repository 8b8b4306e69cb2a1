/*
 * Adds a settable Cancel flag, false by default, to the wrapped event value.
 */
namespace DalroVio.Events
{
    public class CancellableEventArgsWrapper<T> : EventArgsWrapper<T>
    {
        public bool Cancel { get; set; }

        public CancellableEventArgsWrapper(T value) : base(value)
        {
        }

    }
}
