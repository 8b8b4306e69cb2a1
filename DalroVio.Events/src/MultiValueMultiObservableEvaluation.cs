using System.Collections.Generic;

namespace DalroVio.Events
{
    /// <summary>
    /// Represents an evaluation for a <see cref="MultiValueMultiObservableCondition"/>
    /// </summary>
    public class MultiValueMultiObservableEvaluation : DelayedEvaluation
    {
        /// <summary>
        /// The snapshot that belongs to this evaluation
        /// </summary>
        public new MultiValueMultiObservableSnapshot Snapshot
        {
            get => (MultiValueMultiObservableSnapshot)base.Snapshot;
        }

        /// <summary>
        /// Constructs an evaluation with the specified <paramref name="snapshot"/>, <paramref name="isActiveRaw"/> and <paramref name="severity"/>
        /// </summary>
        /// <param name="snapshot">The snapshot</param>
        /// <param name="isActiveRaw">Indicates whether the condition is still met after the update</param>
        /// <param name="severity">The severity of the violation of the condition</param>
        public MultiValueMultiObservableEvaluation(MultiValueMultiObservableSnapshot snapshot, bool isActiveRaw, Severity severity)
            : base(snapshot, isActiveRaw, severity)
        {
        }

        /// <summary>
        /// Gets data associated with the snapshot
        /// </summary>
        /// <returns>An array containing all the set values</returns>
        public override object[] GetData()
        {
            var parts = new List<object>();
            // Flattens the per-observable sets in observable order; for example sets [a, b] and
            // [c] give [a, b, c].
            foreach (var values in Snapshot.Values)
            {
                parts.AddRange(values);
            }
            return parts.ToArray();
        }
    }
}
