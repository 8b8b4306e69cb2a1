/*
 * Claim expression that holds when at least one operand holds.
 */
using System.Collections.Generic;
using System.Linq;
using DalroVio.WebSDK.OAuth.Responses;

namespace DalroVio.WebSDK.OAuth.Models.Expressions;

public sealed class AnyOfClaims : ClaimExpression
{
	public IReadOnlyList<ClaimExpression> Operands { get; }

	public AnyOfClaims(IEnumerable<ClaimExpression> operands)
	{
		Operands = operands.ToList();
	}

	public override bool IsSatisfiedBy(UserInfo user)
	{
		// An empty operand list gives false.
		return Operands.Any((ClaimExpression x) => x.IsSatisfiedBy(user));
	}

	public override string ToString()
	{
		// Operands are joined with "|" and no parentheses are added.
		return string.Join("|", Operands.Select((ClaimExpression x) => x.ToString()));
	}
}
