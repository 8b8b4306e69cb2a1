/*
 * Condition whose raw state comes from events raised by the sentry target, which must implement
 * ISupportEventDrivenCondition. The token receives the events, and a snapshot copies the latest
 * event's values. The raw evaluation is active when that event is Activated, with severity always
 * Message, and the inherited delays then decide the published state. EventEvaluation exposes the
 * copied values as its data.
 */
namespace DalroVio.Events;

using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Events.Interfaces;

public class EventDrivenCondition : DelayedCondition
{
    private readonly string m_identifierDefinition;

    public EventDrivenCondition(string identifierDefinition, TimeSpan activateDelay, TimeSpan deactivateDelay) : base(activateDelay, deactivateDelay)
    {
        m_identifierDefinition = identifierDefinition;
    }

    protected sealed override DelayedConditionToken CreateDelayedToken(Sentry sentry)
    {
        // The cast throws InvalidCastException when the target lacks the interface; IsEvaluableOn
        // reports the same interface test.
        return new EventConditionToken(sentry, this, m_identifierDefinition, (ISupportEventDrivenCondition)sentry.Target);
    }

    protected override Snapshot GetSnapshot(Object target, DelayedConditionToken token)
    {
        EventConditionToken eventToken = (EventConditionToken)token;

        return new EventSnapshot(DateTime.Now, eventToken, eventToken.Event == null ? null : eventToken.Event.Values);
    }

    protected override DelayedEvaluation OnEvaluateRaw(Snapshot snapshot)
    {
        EventSnapshot eventSnapshot = (EventSnapshot)snapshot;

        // No event received yet counts as inactive.
        return new EventEvaluation(eventSnapshot, eventSnapshot.Token.Event != null && eventSnapshot.Token.Event.Activated, Severity.Message);
    }

    public override Boolean IsEvaluableOn(object target)
    {
        return target is ISupportEventDrivenCondition;
    }
}

internal class EventEvaluation : DelayedEvaluation
{
    public new EventSnapshot Snapshot
    {
        get
        {
            return (EventSnapshot)base.Snapshot;
        }
    }

    public EventEvaluation(EventSnapshot snapshot, Boolean isActiveRaw, Severity severity) : base(snapshot, isActiveRaw, severity) { }

    public override object[] GetData()
    {
        // Returns a new array of the snapshot's values, which is empty when no event had arrived.
        return Snapshot.Values.ToArray();
    }
}

public class EventSnapshot : Snapshot
{
    private readonly System.Collections.ObjectModel.ReadOnlyCollection<Object?> m_values;

    public new EventConditionToken Token
    {
        get
        {
            return (EventConditionToken)base.Token;
        }
    }

    public new System.Collections.ObjectModel.ReadOnlyCollection<Object?> Values
    {
        get
        {
            return m_values;
        }
    }

    public EventSnapshot(DateTime timestamp, EventConditionToken token, params Object?[] values) : base(timestamp, token)
    {
        if (values == null)
        {
            // A null values array becomes empty, and the array is cloned so that later changes by
            // the caller do not reach the snapshot.
            values = Array.Empty<Object>();
        }

        m_values = Extensions.ArrayExtensions.AsReadOnly((Object[])values.Clone());
    }
}
