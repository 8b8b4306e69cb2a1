/*
 * Record that links a user id to a role id.
 */
namespace DalroVio.WebSDK.OAuth.Models;

public record Role(string UserId, string RoleId);
