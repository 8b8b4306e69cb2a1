namespace DalroVio.Wrapper.Audinate.Events
{
    /// <summary>
    /// Context for events containing information about change in value
    /// </summary>
    public sealed class UpdatedEventArgs<T> : EventArgs
    {
        /// <summary>
        /// New, updated value
        /// </summary>
        public T NewValue { get; }
        
        /// <summary>
        /// Former value
        /// </summary>
        public T OldValue { get; }

        /// <summary>
        /// The old value comes first, unlike the property order, so swapped arguments silently
        /// invert the change.
        /// </summary>
        public UpdatedEventArgs(T oldValue, T newValue)
        {
            this.NewValue = newValue;
            this.OldValue = oldValue;
        }
    }
}
