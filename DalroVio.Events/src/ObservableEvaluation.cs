using System.ComponentModel;

namespace DalroVio.Events
{
    /// <summary>
    /// Represents an evaluation for a <see cref="ObservableCondition{T}"/>
    /// </summary>
    public class ObservableEvaluation<T> : DelayedEvaluation where T : INotifyPropertyChanged
    {
        /// <summary>
        /// The snapshot that belongs to this evaluation
        /// </summary>
        public new ObservableSnapshot<T> Snapshot
        {
            get => (ObservableSnapshot<T>)base.Snapshot;
        }

        /// <summary>
        /// Constructs an evaluation with the specified <paramref name="snapshot"/>, <paramref name="isActiveRaw"/> and <paramref name="severity"/>
        /// </summary>
        /// <param name="snapshot">The snapshot</param>
        /// <param name="isActiveRaw">Indicates whether the condition is still met after the update</param>
        /// <param name="severity">The severity of the violation of the condition</param>
        public ObservableEvaluation(ObservableSnapshot<T> snapshot, bool isActiveRaw, Severity severity)
            : base(snapshot, isActiveRaw, severity)
        {
        }
    }
}
