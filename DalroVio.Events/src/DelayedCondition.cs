/*
 * Adds activation and deactivation delays on top of a raw evaluation supplied by derived classes.
 * Each evaluation first records the raw result on the token. It then publishes the raw result only
 * once the delay for its direction has passed since the token's last raw change; until then it
 * repeats the token's current state. The sealed overrides cast tokens and snapshots to the delayed
 * types that CreateDelayedToken produces.
 */
namespace DalroVio.Events;

using System;
using DalroVio.Extensions;

public abstract class DelayedCondition : Condition
{
    private TimeSpan m_ActivateDelay;
    private TimeSpan m_DeactivateDelay;

    public virtual TimeSpan ActivateDelay
    {
        get
        {
            return m_ActivateDelay;
        }

        set
        {
            m_ActivateDelay = value;
        }
    }

    public virtual TimeSpan DeactivateDelay
    {
        get
        {
            return m_DeactivateDelay;
        }

        set
        {
            m_DeactivateDelay = value;
        }
    }

    public DelayedCondition(TimeSpan activateDelay, TimeSpan deactivateDelay)
    {
        this.m_ActivateDelay = activateDelay;
        this.m_DeactivateDelay = deactivateDelay;
    }

    protected sealed override ConditionToken CreateToken(Sentry sentry)
    {
        return CreateDelayedToken(sentry);
    }

    protected virtual DelayedConditionToken CreateDelayedToken(Sentry sentry)
    {
        return new(sentry, this);
    }

    protected sealed override Snapshot GetSnapshot(Object target, ConditionToken token)
    {
        return GetSnapshot(target, (DelayedConditionToken)token);
    }

    protected abstract Snapshot GetSnapshot(Object target, DelayedConditionToken token);

    protected sealed override Evaluation OnEvaluate(Snapshot snapshot)
    {
        DelayedConditionToken token = (DelayedConditionToken)snapshot.Token;
        DelayedEvaluation rawEvaluation = OnEvaluateRaw(snapshot);
        DateTime now = DateTime.Now;
        token._SetIsActiveRaw(now, rawEvaluation.IsActiveRaw, rawEvaluation.SeverityRaw);
        // Example: with an ActivateDelay of 5 s and raw turning true at time t, an evaluation at
        // t+3 s keeps the token's state, while one at t+5 s or later adopts the raw result. Before
        // any raw change Timestamp is DateTime.MinValue, so the threshold is long past.
        DateTime threshold = rawEvaluation.IsActiveRaw ? token.Timestamp + m_ActivateDelay : token.Timestamp + m_DeactivateDelay;
        Boolean delayElapsed = now.LooseCompareTo(threshold) >= 0;
        Boolean isActive = delayElapsed ? rawEvaluation.IsActiveRaw : token.IsActive;
        Severity severity = delayElapsed ? rawEvaluation.SeverityRaw : token.Severity;

        rawEvaluation._SetIsActive(isActive, severity);

        return rawEvaluation;
    }

    protected abstract DelayedEvaluation OnEvaluateRaw(Snapshot snapshot);
}
