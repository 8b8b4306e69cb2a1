/*
 * Turns a ClaimExpression into an IUserValidationRule; Validate only checks the expression against
 * the user.
 */
using DalroVio.WebSDK.OAuth.Interfaces;
using DalroVio.WebSDK.OAuth.Models.Expressions;
using DalroVio.WebSDK.OAuth.Responses;

namespace DalroVio.WebSDK.OAuth.Models;

public class HasClaimValidationRule : IUserValidationRule
{
	public ClaimExpression Expression { get; }

	public HasClaimValidationRule(ClaimExpression expression)
	{
		Expression = expression;
	}

	/// <summary>
	/// Builds the expression from a claim type and its values through ClaimExpression.Requires.
	/// </summary>
	public HasClaimValidationRule(string claimType, params string[] claimValues)
		: this(ClaimExpression.Requires(claimType, claimValues))
	{
	}

	public bool Validate(UserInfo user)
	{
		return Expression.IsSatisfiedBy(user);
	}
}
