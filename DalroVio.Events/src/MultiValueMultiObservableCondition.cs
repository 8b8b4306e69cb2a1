using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DalroVio.Events
{
    /// <summary>
    /// Represents a condition based on multiple <see cref="INotifyPropertyChanged"/> objects that extraxt a set of multiple values from each one of them
    /// </summary>
    public class MultiValueMultiObservableCondition : MultiObservableCondition
    {
        private readonly Evaluate<MultiValueMultiObservableSnapshot, MultiValueMultiObservableEvaluation> m_Evaluate;
        private readonly Extract<INotifyPropertyChanged, object[]>[] m_ExtractValues;

        /// <summary>
        /// Constructs a condition 
        /// </summary>
        /// <param name="evaluableChecker">Indicates whether the condition can be evaluated on target objects; <see langword="null"/> if not necessary</param>
        /// <param name="extractors">The methods to extract the observable objects from the target objects; if left <see langword="null"/> the base <see cref="ObservableCondition{T}.Target"/> must implement <see cref="INotifyPropertyChanged"/></param>
        /// <param name="eventFilters">Indicates whether to evaluate on the target objects returned by the <paramref name="extractors"/>; if left <see langword="null"/>, or an item is <see langword="null"/>, every event is used; the <paramref name="eventFilters"/> length must match the <paramref name="extractors"/> length</param>
        /// <param name="valuesExtractors">The methods to extract the valus set from the observable objects; the <paramref name="valuesExtractors"/> length must match the <paramref name="extractors"/> length</param>
        /// <param name="evaluator">The method to evaluate the state based on the snapshot</param>
        /// <param name="activateDelay">The desired delay between condition activation and raising of the evaluation notification event</param>
        /// <param name="deactivateDelay">The desired delay between condition deactivation and raising of the evaluation notification event</param>
        /// <param name="autoEvaluationMode">Indicates whether to automatically evaluate when observable property changes</param>
        public MultiValueMultiObservableCondition(Predicate<object> evaluableChecker, TryExtract<INotifyPropertyChanged>[] extractors, Func<object, INotifyPropertyChanged, string, bool>[] eventFilters, Extract<INotifyPropertyChanged, object[]>[] valuesExtractors, Evaluate<MultiValueMultiObservableSnapshot, MultiValueMultiObservableEvaluation> evaluator, TimeSpan activateDelay, TimeSpan deactivateDelay, AutoEvaluationMode autoEvaluationMode)
            : base(evaluableChecker, extractors, eventFilters, activateDelay, deactivateDelay, autoEvaluationMode)
        {
            if (valuesExtractors == null) throw new ArgumentNullException(nameof(valuesExtractors));
            if (valuesExtractors.Length < 1) throw new ArgumentException("At least one value extractor must be specified", nameof(valuesExtractors));
            // Index i of the value extractors reads from the observable produced by extractor i,
            // so the counts must be equal.
            var extractorsCount = extractors == null ? 1 : extractors.Length;
            if (extractorsCount != valuesExtractors.Length) throw new ArgumentException($"Value extractors length must match extractors length ({valuesExtractors.Length} != {extractorsCount})");
            for (int i = 0; i < valuesExtractors.Length; i++)
            {
                if (valuesExtractors[i] == null) throw new ArgumentNullException($"{nameof(valuesExtractors)}[{i}]");
            }
            if (evaluator == null) throw new ArgumentNullException(nameof(evaluator));
            // Cloned so changes to the caller's array later cannot alter which values are
            // captured.
            m_ExtractValues = (Extract<INotifyPropertyChanged, object[]>[])valuesExtractors.Clone();
            m_Evaluate = evaluator;
        }

        /// <summary>
        /// Gets a snapshot of the state of the target object
        /// </summary>
        /// <param name="target">The target</param>
        /// <param name="token">The token</param>
        /// <returns>A snapshot of the state of the target object</returns>
        protected sealed override Snapshot GetSnapshot(object target, MultiObservableConditionToken token)
        {
            var observables = token.Observables;
            var valuesList = new List<object[]>();
            // The loop runs over the token's observables, and the constructor check makes their
            // count equal to the value extractors' count.
            for (int i = 0; i < observables.Count; i++)
            {
                // Each value extractor must return a non-empty array, or the snapshot constructor
                // throws.
                valuesList.Add(m_ExtractValues[i](observables[i]));
            }
            // Local time is used as the snapshot timestamp.
            return new MultiValueMultiObservableSnapshot(DateTime.Now, token, valuesList.ToArray());
        }

        /// <summary>
        /// Evaluates the condition based on the current target and snapshot
        /// </summary>
        /// <param name="snapshot">The snapshot</param>
        /// <returns>The evaluation made by the user-specified evaluation delegate</returns>
        protected sealed override DelayedEvaluation OnEvaluateRaw(Snapshot snapshot)
        {
            // The cast holds because GetSnapshot here only ever builds a
            // MultiValueMultiObservableSnapshot.
            return m_Evaluate((MultiValueMultiObservableSnapshot)snapshot);
        }
    }
}
