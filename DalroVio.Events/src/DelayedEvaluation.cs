/*
 * Evaluation carrying both raw and delayed results. The base class stores the raw flag and
 * severity, while IsActive and Severity return delayed values that stay false and Message until
 * DelayedCondition.OnEvaluate calls _SetIsActive.
 */
namespace DalroVio.Events;

using System;

public class DelayedEvaluation : Evaluation
{
    private Boolean m_isActive;
    private Severity m_severity;

    public Boolean IsActiveRaw
    {
        get
        {
            return base.IsActive;
        }
    }

    public override Boolean IsActive
    {
        get
        {
            return m_isActive;
        }
    }

    public override Severity Severity
    {
        get
        {
            return m_severity;
        }
    }

    public Severity SeverityRaw
    {
        get
        {
            return base.Severity;
        }
    }

    public DelayedEvaluation(Snapshot snapshot, Boolean isActiveRaw, Severity severityRaw) : base(snapshot, isActiveRaw, severityRaw)
    {
        m_isActive = false;
        m_severity = Severity.Message;
    }

    internal void _SetIsActive(Boolean value, Severity severity)
    {
        m_isActive = value;
        m_severity = severity;
    }
}
