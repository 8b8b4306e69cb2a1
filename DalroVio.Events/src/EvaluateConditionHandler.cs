namespace DalroVio.Events;

/// <summary>
/// Asks for the evaluation of a condition token.
/// </summary>
public delegate void EvaluateConditionHandler(ConditionToken token);
