/*
 * Holds one condition's published state for one sentry: the active flag, the severity and a free
 * State slot, with property-change notifications when they change. The internal setters are called
 * from inside the assembly. Derived tokens react through the OnIsActiveChanged and
 * OnSeverityChanged hooks, and ask to be re-evaluated by raising the Evaluate event through
 * RequestEvaluation.
 */
namespace DalroVio.Events;

using System;
using DalroVio.BaseImplementations;

public class ConditionToken : PropertyChangedBase
{
    internal event EvaluateConditionHandler Evaluate;

    public Condition Condition
    {
        get;
    }

    public Boolean IsActive
    {
        get;

        private set;
    }

    public Sentry Sentry
    {
        get;
    }

    public Severity Severity
    {
        get;

        private set;
    }

    public Object? State
    {
        get;
        set;
    }

    public virtual Boolean UsingAutoEvaluation
    {
        get
        {
            return !Sentry.IgnoreAutoEvaluation;
        }
    }

    public ConditionToken(Sentry sentry, Condition condition)
    {
        Sentry = sentry ?? throw new ArgumentNullException(nameof(sentry));
        Condition = condition ?? throw new ArgumentNullException(nameof(condition));
    }

    private Boolean setIsActive(Boolean value)
    {
        // Unchanged values are ignored, except for tokens implementing IOneShotCondition, where
        // every call fires the hook and the notification again.
        if (this is not Interfaces.IOneShotCondition && Object.Equals(IsActive, value))
        {
            return false;
        }

        IsActive = value;
        OnIsActiveChanged(!value, value);
        OnPropertyChanged(nameof(IsActive));

        return true;
    }

    internal bool _SetIsActive(Boolean value)
    {
        return setIsActive(value);
    }

    internal Boolean _SetSeverity(Severity value)
    {
        if (this is not Interfaces.IOneShotCondition && Object.Equals(Severity, value))
        {
            return false;
        }

        Severity oldSeverity = Severity;
        Severity = value;
        OnSeverityChanged(oldSeverity, value);
        OnPropertyChanged(nameof(Severity));

        return true;
    }

    protected virtual void OnIsActiveChanged(Boolean oldValue, Boolean newValue)
    {
    }

    protected virtual void OnSeverityChanged(Severity oldValue, Severity newValue)
    {
    }

    protected virtual void RequestEvaluation()
    {
        // Copying the handler to a local keeps a concurrent unsubscribe from nulling it between
        // the check and the call; with no subscriber, only a console line is written.
        EvaluateConditionHandler? evaluate = Evaluate;

        if (evaluate != null)
        {
            evaluate.Invoke(this);
            return;
        }

        Console.WriteLine($"Evaluate null {this}");
    }
}
