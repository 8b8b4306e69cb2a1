using System.Linq;
using DalroVio.WebSDK.OAuth.Responses;

namespace DalroVio.WebSDK.OAuth.Models.Expressions;

public sealed class RequiredClaim : ClaimExpression
{
	public string ClaimType { get; }

	public string[] ClaimValues { get; }

	public RequiredClaim(string claimType, string[] claimValues)
	{
		ClaimType = claimType;
		ClaimValues = claimValues;
	}

	public override bool IsSatisfiedBy(UserInfo user)
	{
		return user.HasClaim(ClaimType, ClaimValues);
	}

	/// <summary>
	/// Type and values joined by "_", the form LoggedUserHasClaimConverter reads a claim in.
	/// </summary>
	public override string ToString()
	{
		return string.Join("_", new[] { ClaimType }.Concat(ClaimValues));
	}
}
