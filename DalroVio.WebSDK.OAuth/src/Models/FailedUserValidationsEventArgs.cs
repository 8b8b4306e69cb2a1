/*
 * Event data that carries the user validation rules that failed, as a read-only list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.WebSDK.OAuth.Interfaces;

namespace DalroVio.WebSDK.OAuth.Models;

public class FailedUserValidationsEventArgs : EventArgs
{
	public IReadOnlyList<IUserValidationRule> FailedValidations { get; }

	public FailedUserValidationsEventArgs(IEnumerable<IUserValidationRule> failedValidations)
	{
		// The rules are copied into a new list, so later changes to the source sequence do not
		// show through.
		FailedValidations = failedValidations.ToList().AsReadOnly();
	}
}
