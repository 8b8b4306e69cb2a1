/*
 * Turns evaluations of a Condition into event log entries, pairing that condition with an event id
 * and a group id that the constructor requires to be non-null. The one-argument GetLogEntry
 * supplies default formatters and hands off to the four-argument overload. That overload combines
 * project info from PIoC, the evaluation's data, timestamp and severity, and the sentry's source
 * target into one entry. CanBeGrouped is a virtual hook whose result goes into every entry built.
 */
namespace DalroVio.Events;

using System;
using System.Diagnostics;
using DalroVio.Events.Enums;
using DalroVio.Events.Interfaces;
using DalroVio.Events.Logging;
using EventLogEntry = DalroVio.Events.Logging.EventLogEntry;
using DalroVio.Interfaces;
using DalroVio.Utilities;

[DebuggerDisplay("{EventId} [{Condition}]")]
public class EventDefinition
{
    private readonly Condition m_Condition;
    private readonly string m_EventGroupId;
    private readonly string m_EventId;
    public readonly Func<String, String> DistinguishedDataExtractor;

    public string EventId
    {
        get
        {
            return m_EventId;
        }
    }

    public string EventGroupId
    {
        get
        {
            return m_EventGroupId;
        }
    }

    public Condition Condition
    {
        get
        {
            return m_Condition;
        }
    }

    /// <summary>
    /// Passes an identity extractor, so the distinguished data is the joined event data unchanged.
    /// </summary>
    public EventDefinition(String eventId, String eventGroupId, Condition condition) : this(eventId, eventGroupId, condition, (s) => s) { }

    public EventDefinition(String eventId, String eventGroupId, Condition condition, Func<String, String> distinguishedDataExtractor)
    {
        if (eventId == null)
        {
            throw new ArgumentNullException(nameof(eventId));
        }

        if (eventGroupId == null)
        {
            throw new ArgumentNullException(nameof(eventGroupId));
        }

        if (condition == null)
        {
            throw new ArgumentNullException(nameof(condition));
        }

        m_EventId = eventId;
        m_EventGroupId = eventGroupId;
        m_Condition = condition;
        DistinguishedDataExtractor = distinguishedDataExtractor;
    }

    /// <summary>
    /// Null sources are written as "NULL", and targets without a source-type provider are typed as
    /// Software.
    /// </summary>
    public virtual EventLogEntry GetLogEntry(Evaluation evaluation)
    {
        return GetLogEntry(evaluation, obj => obj != null ? obj.ToString() : "NULL", obj => obj != null ? obj.ToString() : "NULL", obj => obj is IProvideEventSourceType provideEventSourceType ? provideEventSourceType.EventType : EventType.Software);
    }

    /// <summary>
    /// Returns true unless a subclass overrides it.
    /// </summary>
    public virtual Boolean ShowInActiveEvents()
    {
        return true;
    }

    /// <summary>
    /// Called in GetLogEntry on each entry, so an override changes the grouping flag of every
    /// logged entry.
    /// </summary>
    public virtual Boolean CanBeGrouped()
    {
        return true;
    }

    /// <summary>
    /// A null source format throws. The distinguished data is the event data joined with "|", such
    /// as "12|0|5", passed through the extractor.
    /// </summary>
    public virtual EventLogEntry GetLogEntry(Evaluation evaluation, Format<Object?> sourceFormat, Format<Object?> sourceDetailsFormat, Func<Object, EventType> sourceTypeExtractor)
    {
        // Resolved anew on each call, and supplies the project name and id for the entry.
        IProvideProjectInfos infos = PIoC.Get<IProvideProjectInfos>();
        Object?[] data = evaluation.GetData();
        // This one object is passed to the source format, the source details format and the source
        // type extractor.
        Object? source = evaluation.Snapshot.Token.Sentry.SourceTarget;

        // The state is Activated or Deactivated from evaluation.IsActive, and null data is joined
        // as an empty array, giving an empty string before the extractor runs.
        return EventLogEntry._Create(m_EventId, m_EventGroupId, evaluation.Snapshot.Timestamp, evaluation.Severity, evaluation.IsActive ? EventState.Activated : EventState.Deactivated,
            sourceFormat(source) ?? throw new NullReferenceException("Source can't be null"),
            sourceDetailsFormat(source) ?? String.Empty,
            sourceTypeExtractor(source), CanBeGrouped(), infos.ProjectName, infos.ProjectId.ToString(), DistinguishedDataExtractor(String.Join("|", data ?? Array.Empty<Object>())), data);
    }
}
