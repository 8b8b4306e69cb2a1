/*
 * Decides activation for one extracted comparable value against two threshold ranges, with
 * hysteresis: the rule used depends on whether the token is currently active, so a value lying
 * between the ranges keeps whatever state it already has. The evaluation lambda is built in the
 * constructor and handed to the base class together with the delays and severities. It reads the
 * thresholds from the condition on every call, so setting MinimumThreshold or MaximumThreshold
 * affects the next evaluation.
 */
namespace DalroVio.Events;

using System;
using System.ComponentModel;
using DalroVio.Mathematics;

public class ComparableObservableCondition<T, V> : SingleValueObservableCondition<T, V> where T : INotifyPropertyChanged
                                                                                         where V : IComparable, IComparable<V>
{
    public Range<V> m_MaximumThreshold;
    private Range<V> m_MinimumThreshold;

    public Range<V> MinimumThreshold
    {
        get
        {
            return m_MinimumThreshold;
        }

        set
        {
            m_MinimumThreshold = value;
        }
    }

    public Range<V> MaximumThreshold
    {
        get
        {
            return m_MaximumThreshold;
        }

        set
        {
            m_MaximumThreshold = value;
        }
    }

    public ComparableObservableCondition(TryExtract<T> extractor, Predicate<Object> evaluableChecker, Func<Object, T, String, Boolean> eventFilter, Extract<T, V> valueExtractor, Range<V> minimumThreshold, Range<V> maximumThreshold, Severity activateSeverity, Severity deactivateSeverity, TimeSpan activateDelay, TimeSpan deactivateDelay, AutoEvaluationMode autoEvaluationMode)
        : base(evaluableChecker, extractor, eventFilter, valueExtractor, s =>
        {
            // A lambda passed to a base constructor cannot use this, so the condition is reached
            // through the snapshot's token instead.
            ComparableObservableCondition<T, V> condition = (ComparableObservableCondition<T, V>)s.Token.Condition;
            Range<V> minimumRange = condition.m_MinimumThreshold;
            Range<V> maximumRange = condition.m_MaximumThreshold;
            Boolean activate;

            if (s.Token.IsActive)
            {
                // While active, the condition deactivates only when the value compares below the
                // maximum range and above the minimum range; a value comparing 0 to the maximum
                // range keeps it active.
                activate = !(Range<V>.Compare(s.Value, maximumRange) < 0 &&
                             Range<V>.Compare(s.Value, minimumRange) > 0);
            }
            else
            {
                activate = Range<V>.Compare(s.Value, maximumRange) > 0 ||
                           Range<V>.Compare(s.Value, minimumRange) < 0;
            }

            return new ComparableObservableEvaluation<T, V>(s, activate, activate ? activateSeverity : deactivateSeverity);
        }, activateDelay, deactivateDelay, autoEvaluationMode)
    {
        this.m_MinimumThreshold = minimumThreshold;
        this.m_MaximumThreshold = maximumThreshold;
    }
}
