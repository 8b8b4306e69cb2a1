/*
 * Result of a MultiCondition evaluation. It keeps the inner evaluations, at least one and none
 * null, in condition order alongside the combined raw and delayed state.
 */
namespace DalroVio.Events;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DalroVio.Extensions;

public class MultiEvaluation : DelayedEvaluation
{
    private readonly Evaluation[] m_Evaluations;

    public new MultiSnapshot Snapshot
    {
        get
        {
            return (MultiSnapshot)base.Snapshot;
        }
    }

    public ReadOnlyCollection<Evaluation> Evaluations
    {
        get
        {
            return m_Evaluations.AsReadOnly();
        }
    }

    public MultiEvaluation(MultiSnapshot snapshot, Boolean isActiveRaw, Severity severity, params Evaluation[] evaluationTokens) : base(snapshot, isActiveRaw, severity)
    {
        if (evaluationTokens == null)
        {
            throw new ArgumentNullException(nameof(evaluationTokens));
        }

        if (evaluationTokens.Length == 0)
        {
            throw new ArgumentException("At least 1 evaluation token must be provided");
        }

        for (Int32 i = 0; i < evaluationTokens.Length; i++)
        {
            if (evaluationTokens[i] == null)
            {
                throw new ArgumentNullException(nameof(evaluationTokens) + "[" + i + "]");
            }
        }

        m_Evaluations = evaluationTokens;
    }

    /// <summary>
    /// Concatenates inner data in order: for example, a comparable inner evaluation with 5 items
    /// followed by an event evaluation with 2 values gives 7 items. An inner evaluation whose type
    /// keeps the base GetData returns null and makes this throw NullReferenceException.
    /// </summary>
    public override object[] GetData()
    {
        List<object?> data = new();

        foreach (var evaluation in m_Evaluations)
        {
            data.AddRange(evaluation.GetData() ?? throw new NullReferenceException("Null evaluation data"));
        }

        return data.ToArray();
    }
}
