/*
 * Immutable result of evaluating a condition against a snapshot, and the snapshot is required.
 * IsActive and Severity are virtual so that delayed evaluations can report delayed values instead
 * of the stored ones.
 */
namespace DalroVio.Events;

using System;
using System.Diagnostics;

[DebuggerDisplay("Active={IsActive}, Severity={Severity}")]
public class Evaluation
{
    private readonly Boolean m_IsActive;
    private readonly Severity m_Severity;
    private readonly Snapshot m_Snapshot;

    public Snapshot Snapshot
    {
        get
        {
            return m_Snapshot;
        }
    }

    public virtual Boolean IsActive
    {
        get
        {
            return m_IsActive;
        }
    }

    public virtual Severity Severity
    {
        get
        {
            return m_Severity;
        }
    }

    public Evaluation(Snapshot snapshot, Boolean isActive, Severity severity)
    {
        m_Snapshot = snapshot ?? throw new ArgumentNullException(nameof(snapshot));
        this.m_IsActive = isActive;
        this.m_Severity = severity;
    }

    public virtual object[] GetData()
    {
        // The default has no data; MultiEvaluation.GetData throws when an inner evaluation returns
        // null here.
        return null;
    }
}
