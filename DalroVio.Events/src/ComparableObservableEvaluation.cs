/*
 * Evaluation for ComparableObservableCondition whose data lists the value, then the lower and
 * upper bounds of the minimum threshold, then those of the maximum threshold, five items in all.
 */
namespace DalroVio.Events;

using System;
using System.ComponentModel;

public class ComparableObservableEvaluation<T, V> : SingleValueObservableEvaluation<T, V> where T : INotifyPropertyChanged
                                                                                           where V : IComparable, IComparable<V>
{
    public override object[] GetData()
    {
        // Thresholds are read from the condition when GetData runs, so they reflect its current
        // settings rather than those at evaluation time.
        ComparableObservableCondition<T, V> condition = (ComparableObservableCondition<T, V>)Snapshot.Token.Condition;
        return new object[] { Snapshot.Value, condition.MinimumThreshold.LowerBound, condition.MinimumThreshold.UpperBound, condition.MaximumThreshold.LowerBound, condition.MaximumThreshold.UpperBound };
    }

    public ComparableObservableEvaluation(SingleValueObservableSnapshot<T, V> snapshot, Boolean isActiveRaw, Severity severity) : base(snapshot, isActiveRaw, severity) { }
}
