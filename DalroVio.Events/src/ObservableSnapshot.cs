using System;
using System.ComponentModel;

namespace DalroVio.Events
{
    /// <summary>
    /// Represents a snapshot for an <see cref="ObservableCondition{T}"/>
    /// </summary>
    public class ObservableSnapshot<T> : Snapshot where T : INotifyPropertyChanged
    {
        /// <summary>
        /// The token associated with this snapshot
        /// </summary>
        public new ObservableConditionToken<T> Token
        {
            // The cast holds when the snapshot was built with an ObservableConditionToken, which
            // the constructor requires.
            get => (ObservableConditionToken<T>)base.Token;
        }

        /// <summary>
        /// Constructs a snapshot with the specified <paramref name="timestamp"/> and <paramref name="token"/>
        /// </summary>
        /// <param name="timestamp">The timestamp</param>
        /// <param name="token">The token</param>
        public ObservableSnapshot(DateTime timestamp, ObservableConditionToken<T> token)
            : base(timestamp, token)
        {
        }
    }
}
