using DalroVio.WebSDK.OAuth.Responses;

namespace DalroVio.WebSDK.OAuth.Interfaces;

/// <summary>
/// A condition the logged user must meet for the login to be kept.
/// </summary>
public interface IUserValidationRule
{
	bool Validate(UserInfo user);
}
