/*
 * Result of CheckRegisteredEmail, with two flags: whether the user was found and whether an
 * invitation is pending.
 */
namespace DalroVio.WebSDK.OAuth.Responses;

public class ProjectUserInfo
{
	public bool Found { get; set; }

	public bool InvitationInPending { get; set; }
}
