/*
 * Event data for whether a user must accept the privacy policy, with that user and the license
 * agreements that apply.
 */
using System.Collections.Generic;
using DalroVio.WebSDK.OAuth.Responses;

namespace DalroVio.WebSDK.OAuth.Models;

public class UserMustAcceptPrivacyPolicyInfoEventArgs
{
	public List<LicenseAgreement> Licenses { get; }

	public bool MustAccept { get; }

	public UserInfo User { get; }

	public UserMustAcceptPrivacyPolicyInfoEventArgs(bool mustAccept, UserInfo user, List<LicenseAgreement>? licenses)
	{
		MustAccept = mustAccept;
		User = user;
		// A null list becomes an empty one, so Licenses is never null.
		Licenses = licenses ?? new System.Collections.Generic.List<LicenseAgreement>();
	}
}
