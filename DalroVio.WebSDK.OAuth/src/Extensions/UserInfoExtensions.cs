using DalroVio.WebSDK.OAuth.Models.Expressions;
using DalroVio.WebSDK.OAuth.Responses;

namespace DalroVio.WebSDK.OAuth.Extensions;

public static class UserInfoExtensions
{
	/// <summary>
	/// False when nobody is logged in (null user).
	/// </summary>
	public static bool Satisfies(this UserInfo? user, ClaimExpression expression)
	{
		return user != null && expression.IsSatisfiedBy(user);
	}
}
