/*
 * Combines several conditions into one delayed condition. It is raw-active only when every inner
 * evaluation is active, and its raw severity is the greatest inner severity; its own delays then
 * apply. Inner tokens, snapshots and evaluations are kept at the same index as their condition in
 * m_Conditions, so position i refers to the same inner condition throughout.
 */
namespace DalroVio.Events;

using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Extensions;

public class MultiCondition : DelayedCondition
{
    private readonly Condition[] m_Conditions;

    public IEnumerable<Condition> Conditions
    {
        get
        {
            return m_Conditions.AsReadOnly();
        }
    }

    public MultiCondition(TimeSpan activateDelay, TimeSpan deactivateDelay, params Condition[] conditions) : base(activateDelay, deactivateDelay)
    {
        if (conditions == null)
        {
            throw new ArgumentNullException(nameof(conditions));
        }

        if (conditions.Length == 0)
        {
            throw new ArgumentException("At least 1 condition must be provided");
        }

        for (Int32 i = 0; i < conditions.Length; i++)
        {
            if (conditions[i] == null)
            {
                throw new ArgumentNullException(nameof(conditions) + "[" + i + "]");
            }
        }

        m_Conditions = conditions;
    }

    public override Boolean IsEvaluableOn(object target)
    {
        return m_Conditions.All(definition => definition.IsEvaluableOn(target));
    }

    protected sealed override DelayedConditionToken CreateDelayedToken(Sentry sentry)
    {
        // One inner token per condition, in condition order; a null token throws
        // NullReferenceException naming the sentry.
        List<ConditionToken>? tokens = m_Conditions.Select(condition => condition._CreateToken(sentry) ?? throw new NullReferenceException($"Can't create token for sentry {sentry}")).ToList();

        return CreateMultiToken(sentry, tokens);
    }

    protected virtual MultiConditionToken CreateMultiToken(Sentry sentry, IEnumerable<ConditionToken> tokens)
    {
        return new(sentry, this, tokens.ToArray());
    }

    protected sealed override Snapshot GetSnapshot(object target, DelayedConditionToken token)
    {
        return GetSnapshot(target, (MultiConditionToken)token);
    }

    protected virtual MultiSnapshot GetSnapshot(object target, MultiConditionToken token)
    {
        return new(DateTime.Now, token, token.Tokens.Select((innerToken, i) => m_Conditions[i]._GetSnapshot(target, innerToken)).ToArray());
    }

    protected sealed override DelayedEvaluation OnEvaluateRaw(Snapshot snapshot)
    {
        return OnEvaluateRaw((MultiSnapshot)snapshot);
    }

    protected virtual MultiEvaluation OnEvaluateRaw(MultiSnapshot snapshot)
    {
        List<Evaluation> rawEvaluations = m_Conditions.Select((t, i) => t._Evaluate(snapshot.Snapshots[i])).ToList();
        // Example: inner results active and inactive give inactive, while all active give active.
        // Every inner condition is still evaluated, even after one is found inactive.
        Boolean isActiveRaw = rawEvaluations.Aggregate(true, (current, next) => current && next.IsActive);
        // Starts from default(Severity) and keeps the larger value by enum order, so the result is
        // never below the default value.
        Severity severityRaw = rawEvaluations.Aggregate(default(Severity), (current, next) => next.Severity > current ? next.Severity : current);

        return new(snapshot, isActiveRaw, severityRaw, rawEvaluations.ToArray());
    }
}
