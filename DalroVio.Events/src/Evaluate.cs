namespace DalroVio.Events;

/// <summary>
/// Turns a snapshot into its evaluation.
/// </summary>
public delegate E Evaluate<in S, out E>(S snapshot) where S : Snapshot where E : Evaluation;
