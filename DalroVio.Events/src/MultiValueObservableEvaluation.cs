using System.ComponentModel;
using System.Linq;
using DalroVio.Extensions;

namespace DalroVio.Events
{
    /// <summary>
    /// Represents an evaluation for a <see cref="MultiValueObservableCondition{T}"/>
    /// </summary>
    public class MultiValueObservableEvaluation<T> : ObservableEvaluation<T> where T : INotifyPropertyChanged
    {
        /// <summary>
        /// The snapshot that belongs to this evaluation
        /// </summary>
        public new MultiValueObservableSnapshot<T> Snapshot
        {
            get => (MultiValueObservableSnapshot<T>)base.Snapshot;
        }

        /// <summary>
        /// Constructs an evaluation with the specified <paramref name="snapshot"/>, <paramref name="isActiveRaw"/> and <paramref name="severity"/>
        /// </summary>
        /// <param name="snapshot">The snapshot</param>
        /// <param name="isActiveRaw">Indicates whether the condition is still met after the update</param>
        /// <param name="severity">The severity of the violation of the condition</param>
        public MultiValueObservableEvaluation(ObservableSnapshot<T> snapshot, bool isActiveRaw, Severity severity)
            : base(snapshot, isActiveRaw, severity)
        {
        }

        /// <summary>
        /// Gets data associated with the snapshot
        /// </summary>
        /// <returns>An array containing all the set values</returns>
        public override object[] GetData()
        {
            // Copies the values into a new array, so callers cannot change the snapshot through
            // the result.
            return Snapshot.Values.ToArray();
        }
    }
}
