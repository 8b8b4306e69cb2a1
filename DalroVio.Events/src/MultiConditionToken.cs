/*
 * Token for MultiCondition that owns the inner tokens in condition order. It forwards any inner
 * token's evaluation request as a request on itself, so a change or a timer in one inner condition
 * re-evaluates the combined condition. The constructor requires at least one token and no null
 * entries. Dispose(true) detaches the forwarding before the base cancels its own pending callback.
 */
namespace DalroVio.Events;

using System;
using System.Collections.ObjectModel;
using DalroVio.Extensions;

public class MultiConditionToken : DelayedConditionToken
{
    private readonly ConditionToken[] m_Tokens;

    public ReadOnlyCollection<ConditionToken> Tokens
    {
        get
        {
            return m_Tokens.AsReadOnly();
        }
    }

    public MultiConditionToken(Sentry sentry, MultiCondition condition, params ConditionToken[] tokens) : base(sentry, condition)
    {
        if (tokens == null)
        {
            throw new ArgumentNullException(nameof(tokens));
        }

        if (tokens.Length == 0)
        {
            throw new ArgumentException("At least 1 token must be provided");
        }

        for (Int32 i = 0; i < tokens.Length; i++)
        {
            if (tokens[i] == null)
            {
                throw new ArgumentNullException(nameof(tokens) + "[" + i + "]");
            }
        }

        m_Tokens = tokens;

        foreach (ConditionToken token in m_Tokens)
        {
            token.Evaluate += OnTokenEvaluateRequest;
        }
    }

    private void OnTokenEvaluateRequest(ConditionToken token)
    {
        RequestEvaluation();
    }

    protected override void Dispose(Boolean disposing)
    {
        if (disposing)
        {
            foreach (ConditionToken token in m_Tokens)
            {
                token.Evaluate -= OnTokenEvaluateRequest;
            }
        }

        base.Dispose(disposing);
    }
}
