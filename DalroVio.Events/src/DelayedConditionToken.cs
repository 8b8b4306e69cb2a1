/*
 * Tracks a condition's raw, undelayed state for one sentry, together with the time it last
 * changed. When auto-evaluation is on, it schedules a single timed callback that raises Evaluate
 * once the relevant delay has passed, so the delayed state is re-checked without outside
 * prompting. DelayedCondition.OnEvaluate feeds raw results in through _SetIsActiveRaw. Scheduling
 * and cancelling go through TryRequestDelayedEvaluation and TryAbortDelayedEvaluation under
 * m_syncRoot, and Dispose cancels any pending callback.
 */
namespace DalroVio.Events;

using System;
using DalroVio.Threading;

public class DelayedConditionToken : ConditionToken, IDisposable
{
    private readonly Object m_syncRoot = new Object();
    /// <summary>
    /// At most one pending timed callback; cleared when it fires, is aborted or is replaced.
    /// </summary>
    private DelayedOperation? m_operation;

    public DelayedCondition Condition
    {
        get
        {
            return (DelayedCondition)base.Condition;
        }
    }

    public Boolean IsActiveRaw
    {
        get;

        private set;
    }

    public Severity SeverityRaw
    {
        get;
        private set;
    }

    public DateTime Timestamp
    {
        get;

        private set;
    }

    public DelayedConditionToken(Sentry sentry, DelayedCondition condition) : base(sentry, condition)
    {
        Timestamp = DateTime.MinValue;
    }

    private Boolean abortDelayedOperation()
    {
        DelayedOperation operation = m_operation;

        if (operation != null)
        {
            m_operation = null;
            return operation.Abort();
        }

        return false;
    }

    internal Boolean _SetIsActiveRaw(DateTime time, Boolean value, Severity severity)
    {
        if (IsActiveRaw != value)
        {
            IsActiveRaw = value;
            Timestamp = time;
            SeverityRaw = severity;
            OnIsActiveRawChanged(!value, value);
            OnPropertyChanged(nameof(IsActiveRaw));
            OnPropertyChanged(nameof(SeverityRaw));
            OnPropertyChanged(nameof(Timestamp));

            return true;
        }
        else if (SeverityRaw != severity)
        {
            // The raw flag is unchanged but the raw severity differs: the timestamp restarts and a
            // re-evaluation is scheduled with ActivateDelay, whichever direction the flag has.
            Timestamp = time;
            SeverityRaw = severity;

            if (UsingAutoEvaluation)
            {
                TimeSpan delay = Condition.ActivateDelay;
                TryRequestDelayedEvaluation(delay);
            }

            OnPropertyChanged(nameof(SeverityRaw));
            OnPropertyChanged(nameof(Timestamp));

            return true;
        }
        else if (IsActiveRaw == IsActive && SeverityRaw == Severity)
        {
            // Nothing changed and the raw state already matches the published one, so any pending
            // callback is no longer needed.
            TryAbortDelayedEvaluation();
        }

        return false;
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            abortDelayedOperation();
        }
    }

    protected virtual void OnDelayedEvaluationAborted()
    {
    }

    protected virtual bool OnDelayedEvaluationAborting()
    {
        return true;
    }

    protected virtual void OnDelayedEvaluationRequested(TimeSpan delay)
    {
    }

    protected virtual TimeSpan OnDelayedEvaluationRequesting(TimeSpan delay)
    {
        return delay;
    }

    protected virtual void OnIsActiveRawChanged(Boolean oldValue, Boolean newValue)
    {
        if (UsingAutoEvaluation)
        {
            // Raw differs from the published flag: a re-evaluation is scheduled after the delay
            // for the new direction, for example DeactivateDelay when raw turned false.
            if (newValue != IsActive)
            {
                TimeSpan delay = newValue ? Condition.ActivateDelay : Condition.DeactivateDelay;
                TryRequestDelayedEvaluation(delay);
            }
            else if (IsActiveRaw == IsActive && SeverityRaw == Severity)
            {
                TryAbortDelayedEvaluation();
            }
        }
    }

    protected Boolean TryAbortDelayedEvaluation()
    {
        lock (m_syncRoot)
        {
            if (m_operation != null)
            {
                if (OnDelayedEvaluationAborting())
                {
                    return abortDelayedOperation();
                }
            }

            return false;
        }
    }

    protected Boolean TryRequestDelayedEvaluation(TimeSpan delay)
    {
        lock (m_syncRoot)
        {
            // Only one timed callback may be pending, so an earlier one is aborted first. Monitor
            // locks are reentrant, so the nested lock in TryAbortDelayedEvaluation does not block.
            TryAbortDelayedEvaluation();
            delay = OnDelayedEvaluationRequesting(delay);

            // A zero or negative delay, after the hook has adjusted it, schedules nothing and
            // returns false.
            if (delay > TimeSpan.Zero)
            {
                m_operation = DelayedCall.Invoke(new Action(() =>
                {
                    lock (m_syncRoot)
                    {
                        // Cleared before raising Evaluate so the finished operation is not later
                        // aborted as if it were still pending.
                        m_operation = null;
                    }

                    RequestEvaluation();
                }), delay);

                OnDelayedEvaluationRequested(delay);

                return true;
            }

            return false;
        }
    }

#pragma warning disable CA1063
    public void Dispose()
#pragma warning restore CA1063
    {
        this.Dispose(disposing: true);
#pragma warning disable CA1816
        GC.SuppressFinalize(this);
#pragma warning restore CA1816
    }
#pragma warning disable CA1001
    ~DelayedConditionToken()
#pragma warning restore CA1001
    {
        // The finalizer path passes false, which skips the abort.
        Dispose(disposing: false);
    }
}
