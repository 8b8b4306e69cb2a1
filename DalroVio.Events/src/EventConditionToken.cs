/*
 * Token for EventDrivenCondition that listens to the sentry target's RaiseEvent from construction
 * until Dispose(true). Every received event is kept in Event, but only one whose Definition equals
 * the identifier requests evaluation. Implementing IOneShotCondition makes ConditionToken apply
 * active and severity updates even when the values are unchanged.
 */
namespace DalroVio.Events;

using System;
using DalroVio.Events.Interfaces;

public class EventConditionToken : DelayedConditionToken, IOneShotCondition
{
    private readonly ISupportEventDrivenCondition m_EventProvider;
    private readonly String m_identifierDefinition;

    public GarsalinEvent Event
    {
        get;
        private set;
    }

    public ISupportEventDrivenCondition EventProvider
    {
        get
        {
            return m_EventProvider;
        }
    }

    public EventDrivenCondition Condition
    {
        get
        {
            return (EventDrivenCondition)base.Condition;
        }
    }

    public EventConditionToken(Sentry sentry, EventDrivenCondition condition, String identifierDefinition, ISupportEventDrivenCondition eventProvider) : base(sentry, condition)
    {
        if (Object.Equals(eventProvider, null))
        {
            throw new ArgumentNullException(nameof(eventProvider));
        }

        m_identifierDefinition = identifierDefinition;
        this.m_EventProvider = eventProvider;
        this.m_EventProvider.RaiseEvent += m_EventProvider_RaiseEvent;
    }

    private void m_EventProvider_RaiseEvent(object sender, GarsalinEvent args)
    {
        // Stored before the filter, so a later evaluation sees the newest event even when that
        // event's definition did not match.
        Event = args;

        if (Event.Definition == m_identifierDefinition)
        {
            RequestEvaluation();
        }
    }

    protected override void Dispose(Boolean disposing)
    {
        if (disposing)
        {
            m_EventProvider.RaiseEvent -= m_EventProvider_RaiseEvent;
        }

        base.Dispose(disposing);
    }
}
