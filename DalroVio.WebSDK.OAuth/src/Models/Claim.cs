/*
 * Positional record for one user claim: its type and value, with its id and user id.
 */
namespace DalroVio.WebSDK.OAuth.Models;

public record Claim(string Id, string UserId, string ClaimType, string ClaimValue);
