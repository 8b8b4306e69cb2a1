/*
 * User profile as returned by the identity client. Claims, Roles and Licenses are get-only lists
 * created in the constructor, so they are never null and are filled in place;
 * HasClaimValidationRule expressions can check this data through HasClaim.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Extensions;
using DalroVio.WebSDK.OAuth.Models;

namespace DalroVio.WebSDK.OAuth.Responses;

public class UserInfo
{
	public int AccessFailedCount { get; set; }

	public string? Address { get; set; }

	public string? BusinessType { get; set; }

	public string? City { get; set; }

	/// <summary>
	/// Get-only: claims are added to this list, because the property cannot be reassigned.
	/// </summary>
	public List<Claim> Claims { get; }

	public string? Company { get; set; }

	public string? Country { get; set; }

	public string? EInvoiceCode { get; set; }

	public bool EmailConfirmed { get; set; }

	public string? FiscalCode { get; set; }

	public bool HasPendingResetPsw { get; set; }

	public string? Id { get; set; }

	public string? IndustryArea { get; set; }

	public string? JDEIdCode { get; set; }

	public List<License> Licenses { get; }

	public string? Name { get; set; }

	public string? PhoneNumber { get; set; }

	public string? PostalCode { get; set; }

	public string? RegisterDate { get; set; }

	public List<Role> Roles { get; }

	public string? Surname { get; set; }

	public bool TwoFactorEnabled { get; set; }

	/// <summary>
	/// Set only by the constructor.
	/// </summary>
	public string UserName { get; }

	public string? VATNumber { get; set; }

	public string? VerticalMarket { get; set; }

	public UserInfo(string userName)
	{
		this.UserName = userName;
		Claims = new List<Claim>();
		Roles = new List<Role>();
		Licenses = new List<License>();
	}

	public bool HasClaim(string type, params string[] values)
	{
		// Returns true if some claim's type matches, ignoring case, and its value passes EqualsAny
		// against the given values with a case-ignoring comparison; for example, a claim typed
		// "Role" matches type "role". An empty Claims list gives false.
		return Claims.Any((Claim x) => x.ClaimType.Equals(type, StringComparison.OrdinalIgnoreCase) && x.ClaimValue.EqualsAny(StringComparison.OrdinalIgnoreCase, values));
	}
}
