/*
 * Evaluates a condition over several observables and reads one value from each. GetSnapshot pairs
 * the i-th observable of the token with the i-th value extractor and stores the values, stamped
 * with local time, in a snapshot. OnEvaluateRaw passes that snapshot to the caller-supplied
 * evaluator, whose evaluation later returns the values as event data.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DalroVio.Extensions;

namespace DalroVio.Events
{
    public class SingleValueMultiObservableCondition : MultiObservableCondition
    {
        private readonly Evaluate<SingleValueMultiObservableSnapshot, SingleValueMultiObservableEvaluation> m_Evaluate;
        private readonly Extract<INotifyPropertyChanged, object>[] m_ExtractValues;

        public SingleValueMultiObservableCondition(Predicate<object> evaluableChecker,
            TryExtract<INotifyPropertyChanged>[] extractors,
            Func<object, INotifyPropertyChanged, string, bool>[] eventFilters,
            Extract<INotifyPropertyChanged, object>[] valueExtractors,
            Evaluate<SingleValueMultiObservableSnapshot, SingleValueMultiObservableEvaluation> evaluator,
            TimeSpan activateDelay, TimeSpan deactivateDelay,
            AutoEvaluationMode autoEvaluationMode)
            : base(
                evaluableChecker, extractors, eventFilters,
                activateDelay, deactivateDelay,
                autoEvaluationMode)
        {
            if (valueExtractors == null) throw new ArgumentNullException("valueExtractors");
            if (valueExtractors.Length < 1) throw new ArgumentException("At least one value extractor must be specified", "valueExtractors");
            // A null extractor array counts as one observable, so valueExtractors must then hold
            // exactly one entry; for example, null extractors with two value extractors throws.
            var extractorsCount = extractors == null ? 1 : extractors.Length;
            if (extractorsCount != valueExtractors.Length)
            {
                throw new ArgumentException("Value extractors length must match extractors length (" + valueExtractors.Length + " != " + extractorsCount);
            }
            for (int i = 0; i < valueExtractors.Length; ++i)
            {
                if (valueExtractors[i] == null) throw new ArgumentNullException("valueExtractors[" + i + "]");
            }
            if (evaluator == null) throw new ArgumentNullException("evaluator");
            // The array is cloned, so later changes to the caller's array do not affect this
            // condition.
            m_ExtractValues = (Extract<INotifyPropertyChanged, object>[])valueExtractors.Clone();
            m_Evaluate = evaluator;
        }

        protected sealed override Snapshot GetSnapshot(object target, MultiObservableConditionToken token)
        {
            IList<INotifyPropertyChanged> observables = token.Observables;
            List<object> values = new List<object>();
            // Observable i is read by extractor i; if the token had more observables than
            // extractors, indexing would go out of range.
            for(int i = 0; i < observables.Count; ++i){
                values.Add(m_ExtractValues[i](observables[i]));
            }
            // DateTime.Now stamps the snapshot in local time.
            return new SingleValueMultiObservableSnapshot(DateTime.Now, token, values.ToArray());
        }

        protected sealed override DelayedEvaluation OnEvaluateRaw(Snapshot snapshot)
        {
            // The cast requires a snapshot produced by GetSnapshot above; any other Snapshot type
            // throws InvalidCastException.
            return m_Evaluate((SingleValueMultiObservableSnapshot)snapshot);
        }
    }

    public class SingleValueMultiObservableEvaluation : DelayedEvaluation
    {
        public new SingleValueMultiObservableSnapshot Snapshot
        {
            get
            {
                return (SingleValueMultiObservableSnapshot)base.Snapshot;
            }
        }

        public SingleValueMultiObservableEvaluation(SingleValueMultiObservableSnapshot snapshot, bool isActiveRaw, Severity severity)
            : base(snapshot, isActiveRaw, severity)
        {
        }

        public override object[] GetData()
        {
            // ToArray returns a new array, so callers cannot change the snapshot's stored values.
            return Snapshot.Values.ToArray();
        }
    }

    public class SingleValueMultiObservableSnapshot : Snapshot
    {
        private readonly ReadOnlyCollection<object> m_Values;

        public ReadOnlyCollection<object> Values { get { return m_Values; } }
        public new MultiObservableConditionToken Token { get { return (MultiObservableConditionToken)base.Token; } }
        
        public SingleValueMultiObservableSnapshot(DateTime timestamp, MultiObservableConditionToken token, params object[] values)
            : base (timestamp, token)
        {
            if (values == null) throw new ArgumentNullException("values");
            // An empty value list is rejected, matching the constructor rule that requires at
            // least one value extractor.
            if (values.Length < 1) throw new ArgumentException("At least a value should be provided", "values");
            // Cloning before wrapping keeps later edits to the caller's array out of the read-only
            // view.
            m_Values = ((object[])values.Clone()).AsReadOnly<object>();
                
        }
    }
}
