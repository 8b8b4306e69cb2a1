/*
 * Event argument types for the activation, severity change and deactivation of an event
 * definition, each carrying the definition and the evaluation that caused it; both are required.
 * The three sealed subclasses differ only in type, and their internal constructors keep creation
 * inside this assembly.
 */
namespace DalroVio.Events;

using System;

public abstract class EventRelatedEventArgs : EventArgs
{
    public EventDefinition Definition
    {
        get;
    }

    public Evaluation Evaluation
    {
        get;
    }

    protected EventRelatedEventArgs(EventDefinition definition, Evaluation evaluation)
    {
        this.Definition = definition ?? throw new ArgumentNullException(nameof(definition));
        this.Evaluation = evaluation ?? throw new ArgumentNullException(nameof(evaluation));
    }
}

public sealed class EventActivatedEventArgs : EventRelatedEventArgs
{
    internal EventActivatedEventArgs(EventDefinition definition, Evaluation evaluation) : base(definition, evaluation) { }
}

public sealed class EventSeverityChangedEventArgs : EventRelatedEventArgs
{
    internal EventSeverityChangedEventArgs(EventDefinition definition, Evaluation evaluation) : base(definition, evaluation) { }
}

public sealed class EventDeactivatedEventArgs : EventRelatedEventArgs
{
    internal EventDeactivatedEventArgs(EventDefinition definition, Evaluation evaluation) : base(definition, evaluation) { }
}
