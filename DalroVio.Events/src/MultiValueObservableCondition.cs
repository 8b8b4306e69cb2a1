using System;
using System.ComponentModel;

namespace DalroVio.Events
{
    /// <summary>
    /// Represents a condition based on a <see cref="INotifyPropertyChanged"/> object that extraxt a set of multiple values from an given object
    /// </summary>
    public class MultiValueObservableCondition<T> : ObservableCondition<T> where T : INotifyPropertyChanged
    {
        private readonly Evaluate<MultiValueObservableSnapshot<T>, MultiValueObservableEvaluation<T>> m_Evaluate;
        private readonly Extract<T, object[]> m_ExtractValues;

        /// <summary>
        /// Constructs a condition 
        /// </summary>
        /// <param name="evaluableChecker">Indicates whether the condition can be evaluated on target objects; <see langword="null"/> if not necessary</param>
        /// <param name="extractor">The method to extract the observable object; if left <see langword="null"/> the base <see cref="ObservableCondition{T}.Target"/> must implement <typeparamref name="T"/> </param>
        /// <param name="eventFilter">Indicates whether to evaluate on the target object returned by the <paramref name="extractor"/>, <see langword="null"/> to default to always evaluate</param>
        /// <param name="valuesExtractor">The method to extract the valus set from the observable object</param>
        /// <param name="evaluator">The method to evaluate the state based on the snapshot</param>
        /// <param name="activateDelay">The desired delay between condition activation and raising of the evaluation notification event</param>
        /// <param name="deactivateDelay">The desired delay between condition deactivation and raising of the evaluation notification event</param>
        /// <param name="autoEvaluationMode">Indicates whether to automatically evaluate when observable property changes</param>
        public MultiValueObservableCondition(Predicate<object>? evaluableChecker, TryExtract<T>? extractor, Func<object, T, string, bool>? eventFilter, Extract<T, object[]> valuesExtractor, Evaluate<MultiValueObservableSnapshot<T>, MultiValueObservableEvaluation<T>> evaluator, TimeSpan activateDelay, TimeSpan deactivateDelay, AutoEvaluationMode autoEvaluationMode)
            : base(evaluableChecker, extractor, eventFilter, activateDelay, deactivateDelay, autoEvaluationMode)
        {
            if (valuesExtractor == null) throw new ArgumentNullException(nameof(valuesExtractor));
            if (evaluator == null) throw new ArgumentNullException(nameof(evaluator));
            m_ExtractValues = valuesExtractor;
            m_Evaluate = evaluator;
        }

        /// <summary>
        /// As the full constructor, evaluated at once on each change (<see cref="AutoEvaluationMode.Forced"/>).
        /// </summary>
        public MultiValueObservableCondition(Predicate<object>? evaluableChecker, TryExtract<T>? extractor, Func<object, T, string, bool>? eventFilter, Extract<T, object[]> valuesExtractor, Evaluate<MultiValueObservableSnapshot<T>, MultiValueObservableEvaluation<T>> evaluator, TimeSpan activateDelay, TimeSpan deactivateDelay)
            : this(evaluableChecker, extractor, eventFilter, valuesExtractor, evaluator, activateDelay, deactivateDelay, AutoEvaluationMode.Forced)
        {
        }

        /// <summary>
        /// Gets a snapshot of the state of the target object
        /// </summary>
        /// <param name="target">The target</param>
        /// <param name="token">The token</param>
        /// <returns>A snapshot of the state of the target object</returns>
        protected sealed override ObservableSnapshot<T> GetSnapshot(object target, ObservableConditionToken<T> token)
        {
            // The value extractor must return a non-empty array; the snapshot throws on null or
            // empty.
            return new MultiValueObservableSnapshot<T>(DateTime.Now, token, m_ExtractValues(token.Observable));
        }

        /// <summary>
        /// Evaluates the condition based on the current target and snapshot
        /// </summary>
        /// <param name="snapshot">The snapshot</param>
        /// <returns>The evaluation made by the user-specified evaluation delegate</returns>
        protected sealed override ObservableEvaluation<T> OnEvaluateRaw(ObservableSnapshot<T> snapshot)
        {
            // The cast holds because GetSnapshot here only ever builds a
            // MultiValueObservableSnapshot.
            return m_Evaluate((MultiValueObservableSnapshot<T>)snapshot);
        }
    }
}
