using System.Collections.Generic;
using DalroVio.WebSDK.OAuth.Responses;

namespace DalroVio.WebSDK.OAuth.Models.Expressions;

/// <summary>
/// A condition on the claims of a user, built from single claim requirements combined with All
/// and Any.
/// </summary>
public abstract class ClaimExpression
{
	public abstract bool IsSatisfiedBy(UserInfo user);

	public static ClaimExpression All(IEnumerable<ClaimExpression> operands)
	{
		return new AllOfClaims(operands);
	}

	public static ClaimExpression Any(IEnumerable<ClaimExpression> operands)
	{
		return new AnyOfClaims(operands);
	}

	/// <summary>
	/// Satisfied by a claim of the given type holding any one of the values.
	/// </summary>
	public static ClaimExpression Requires(string claimType, params string[] claimValues)
	{
		return new RequiredClaim(claimType, claimValues);
	}
}
