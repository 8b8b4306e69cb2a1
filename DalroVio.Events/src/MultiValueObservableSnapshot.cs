using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using DalroVio.Extensions;

namespace DalroVio.Events
{
    /// <summary>
    /// Represents a snapshot for a <see cref="MultiValueObservableCondition{T}"/>
    /// </summary>
    public class MultiValueObservableSnapshot<T> : ObservableSnapshot<T> where T : INotifyPropertyChanged
    {
        /// <summary>
        /// The retrieved value
        /// </summary>
        public ReadOnlyCollection<object> Values
        {
            get => m_Values;
        }

        /// <summary>
        /// The token associated with this snapshot
        /// </summary>
        public new ObservableConditionToken<T> Token
        {
            get => base.Token;
        }

        private readonly ReadOnlyCollection<object> m_Values;

        /// <summary>
        /// Constructs a snapshot with the specified <paramref name="timestamp"/> and <paramref name="token"/>
        /// </summary>
        /// <param name="timestamp">The timestamp</param>
        /// <param name="token">The token</param>
        public MultiValueObservableSnapshot(DateTime timestamp, ObservableConditionToken<T> token, params object[] values)
            : base(timestamp, token)
        {
            if (values == null) throw new ArgumentNullException(nameof(values));
            if (values.Length < 1) throw new ArgumentException("At least a value should be provided", nameof(values));
            // Cloned before wrapping, so later changes to the caller's array leave the snapshot as
            // it was.
            m_Values = ((object[])values.Clone()).AsReadOnly();
        }
    }
}
