using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DalroVio.Wrapper.Audinate
{
    /// <summary>
    /// Provides a base implementation of <see cref="INotifyPropertyChanged"/> for observable model types.
    /// </summary>
    /// <remarks>
    /// Use <see cref="SetField{T}"/> in property setters to store backing fields and raise
    /// <see cref="PropertyChanged"/> only when the value actually changes.
    /// </remarks>
    public abstract class ObservableObject : INotifyPropertyChanged
    {
        /// <inheritdoc />
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event for the supplied property name.
        /// </summary>
        /// <param name="propertyName">
        /// The changed property name. When omitted, the compiler fills in the caller member name.
        /// </param>
        protected void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            // The delegate is read once by ?., so a handler removed on another thread between the
            // check and the call cannot cause a null reference.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Updates a backing field and raises <see cref="PropertyChanged"/> when the stored value changes.
        /// </summary>
        /// <typeparam name="T">The property type.</typeparam>
        /// <param name="field">The backing field to update.</param>
        /// <param name="value">The new property value.</param>
        /// <param name="propertyName">
        /// The changed property name. When omitted, the compiler fills in the caller member name.
        /// </param>
        /// <returns>
        /// <see langword="true"/> when the stored value changed and <see cref="PropertyChanged"/> was raised;
        /// otherwise <see langword="false"/>.
        /// </returns>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string? propertyName = null)
        {
            // Uses the default equality of T. Reference types without their own Equals compare by
            // reference. IPAddress compares by value, so re-parsing the same address raises no
            // event.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            // The field is stored before the event, so handlers that read the property already see
            // the new value.
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
