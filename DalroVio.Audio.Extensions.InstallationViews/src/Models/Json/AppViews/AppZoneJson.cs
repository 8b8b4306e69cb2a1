/*
 * Zone entry that adds read-only gain, mute and active-source flags, the ids of available sources,
 * and sub-zone ids. The base-typed IsEqual casts its argument, so a non-zone is unequal, and then
 * defers to the typed overload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Interfaces;

namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.AppViews
{
	public class AppZoneJson : AppControlJson, IValuesEquatable<AppZoneJson>
	{
		public bool ReadOnlyGain { get; set; }
		public bool ReadOnlyMute { get; set; }
		public bool ReadOnlyActiveSource { get; set; }
		public List<uint> AvailableSources { get; set; }
		public List<uint> SubZones { get; set; }

		public override bool IsEqual(AppControlJson other)
		{
			return IsEqual(other as AppZoneJson);
		}

		public bool IsEqual(AppZoneJson other)
		{
			return other != null
			       && other.ReadOnlyGain == ReadOnlyGain
			       && other.ReadOnlyMute == ReadOnlyMute
			       && other.ReadOnlyActiveSource == ReadOnlyActiveSource
			       && AvailableSources.SequenceEqual(other.AvailableSources)
			       && SubZones.SequenceEqual(other.SubZones)
			       && base.IsEqual(other);
		}
	}
}
