/*
 * Exposes a string-keyed map of Version values through a getter-only property.
 */
using System;
using System.Collections.Generic;

namespace DalroVio.Entities
{
	public interface IProvideFwRestrictions
	{
		Dictionary<string, Version> BlockFirmwareRestriction { get; }
	}
}
