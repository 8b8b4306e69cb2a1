/*
 * Evaluates a condition over one observable of type T by reading a single value of type V from it.
 * GetSnapshot runs the value extractor on the token's observable and stamps the result with local
 * time; OnEvaluateRaw hands that typed snapshot to the caller-supplied evaluator. The evaluation
 * returns the value as single-item event data.
 */
using System.ComponentModel;
using DalroVio.Collections.ObjectModel;
using DalroVio.Extensions;

namespace DalroVio.Events
{
    public class SingleValueObservableCondition<T, V> : ObservableCondition<T>
        where T : INotifyPropertyChanged
    {
        private readonly Evaluate<SingleValueObservableSnapshot<T, V>, SingleValueObservableEvaluation<T, V>> m_Evaluate;
        private readonly Extract<T, V> m_ExtractValue;

        public SingleValueObservableCondition(Predicate<object> evaluableChecker,
            TryExtract<T> extractor, Func<object, T, string, bool> eventFilter,
            Extract<T, V> valueExtractor,
            Evaluate<SingleValueObservableSnapshot<T, V>, SingleValueObservableEvaluation<T, V>> evaluator,
            TimeSpan activateDelay, TimeSpan deactivateDelay,
            AutoEvaluationMode autoEvaluationMode)
            : base(
                evaluableChecker, extractor, eventFilter,
                activateDelay, deactivateDelay,
                autoEvaluationMode)
        {
            // Both delegates are required; a null in either is rejected before any field is set.
            if (valueExtractor == null) throw new ArgumentNullException("valueExtractor");
            if (evaluator == null) throw new ArgumentNullException("evaluator");
            m_ExtractValue = valueExtractor;
            m_Evaluate = evaluator;
        }

        protected sealed override ObservableSnapshot<T> GetSnapshot(object target, ObservableConditionToken<T> token)
        {
            // The extracted value is stored as is, and it may be null since the snapshot accepts
            // V?.
            return new SingleValueObservableSnapshot<T, V>(DateTime.Now, token, m_ExtractValue(token.Observable));
        }

        protected sealed override ObservableEvaluation<T> OnEvaluateRaw(ObservableSnapshot<T> snapshot)
        {
            // The cast requires a snapshot produced by GetSnapshot above.
            return m_Evaluate((SingleValueObservableSnapshot<T, V>)snapshot);
        }
    }

    public class SingleValueObservableEvaluation<T, V> : ObservableEvaluation<T>
        where T : INotifyPropertyChanged
    {
        public new SingleValueObservableSnapshot<T,V> Snapshot
        {
            get
            {
                return (SingleValueObservableSnapshot <T,V>)base.Snapshot;
            }
        }

        public SingleValueObservableEvaluation(SingleValueObservableSnapshot<T, V> snapshot, bool isActiveRaw, Severity severity) 
            : base(snapshot, isActiveRaw, severity)
        {
        }

        public override object[] GetData()
        {
            // Always a one-item array, even when the value is null; for example, a null Value
            // gives an array holding a single null.
            return new object[] { Snapshot.Value };
        }
    }

    public class SingleValueObservableSnapshot<T, V> : ObservableSnapshot<T>
        where T : INotifyPropertyChanged
    {
        private readonly V? m_Value;

        public V? Value { get { return m_Value; } }
        /// <summary>
        /// Hides the base Token so callers see the typed token type directly.
        /// </summary>
        public new ObservableConditionToken<T> Token { get { return base.Token; } }
        public SingleValueObservableSnapshot(DateTime timestamp, ObservableConditionToken<T> token, V? value)
            : base (timestamp, token) 
        {
            m_Value = value;
        }
    }
}
