/*
 * Exposes two fixed group-name strings as static read-only properties, and each getter returns the
 * same literal on every call.
 */
using DalroVio.Events.Manager;
using DalroVio.Globalization;
using DalroVio.Events;

using System.Collections.Immutable;

using global::Armonia.Common.Events;

namespace DalroVio.Audio.Extensions.HealthPlus
{
	public class EventGroupIdentifiers
	{
		public static string HealtPlusEvents
		{
			get
			{
				return "HealtPlusEvents";
			}
		}

		public static string InputEvents
		{
			get
			{
				return "InputEvents";
			}
		}
	}
}
