namespace DalroVio.Wrapper.Audinate.Events
{
    /// <summary>
    /// Context for events containing a single, specific value
    /// </summary>
    public sealed class ValueEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Value of the event
        /// </summary>
        public T Value { get; }

        /// <summary>
        /// The value is fixed at construction.
        /// </summary>
        public ValueEventArgs(T value)
        {
            this.Value = value;
        }
    }
}
