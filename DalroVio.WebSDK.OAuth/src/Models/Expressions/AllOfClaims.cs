/*
 * Claim expression that holds only when every operand holds.
 */
using System.Collections.Generic;
using System.Linq;
using DalroVio.WebSDK.OAuth.Responses;

namespace DalroVio.WebSDK.OAuth.Models.Expressions;

public sealed class AllOfClaims : ClaimExpression
{
	public IReadOnlyList<ClaimExpression> Operands { get; }

	public AllOfClaims(IEnumerable<ClaimExpression> operands)
	{
		// ToList copies the operands, so later changes to the source sequence do not affect this
		// expression.
		Operands = operands.ToList();
	}

	public override bool IsSatisfiedBy(UserInfo user)
	{
		// An empty operand list gives true.
		return Operands.All((ClaimExpression x) => x.IsSatisfiedBy(user));
	}

	public override string ToString()
	{
		// AnyOfClaims operands are put in parentheses to keep their grouping, e.g. "a+(b|c)".
		return string.Join("+", Operands.Select((ClaimExpression x) => (x is AnyOfClaims) ? $"({x})" : x.ToString()));
	}
}
