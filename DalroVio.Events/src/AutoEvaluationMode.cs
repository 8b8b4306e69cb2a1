namespace DalroVio.Events;

/// <summary>
/// How a condition is evaluated when what it observes changes.
/// </summary>
public enum AutoEvaluationMode
{
    /// <summary>
    /// Only explicit evaluations run.
    /// </summary>
    Disabled,

    /// <summary>
    /// Evaluated at once, on the thread that raised the change.
    /// </summary>
    Forced,

    /// <summary>
    /// Evaluated on the thread pool, so the raising thread returns at once.
    /// </summary>
    Asynchronous,

    /// <summary>
    /// The condition's own owner triggers its evaluations.
    /// </summary>
    SelfTriggered,
}
