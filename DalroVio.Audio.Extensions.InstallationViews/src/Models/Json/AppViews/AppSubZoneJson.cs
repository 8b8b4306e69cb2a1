/*
 * Sub-zone entry that adds a read-only gain flag. Equality casts a base-typed argument, so a
 * non-sub-zone is unequal; otherwise it compares the flag, Id and Name.
 */
using DalroVio.Interfaces;

namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.AppViews
{
	public class AppSubZoneJson : AppControlJson, IValuesEquatable<AppSubZoneJson>
	{
		public bool ReadOnlyGain { get; set; }

		public override bool IsEqual(AppControlJson other)
		{
			return IsEqual(other as AppSubZoneJson);
		}

		public bool IsEqual(AppSubZoneJson other)
		{
			return other != null
			       && other.ReadOnlyGain == ReadOnlyGain
			       && base.IsEqual(other);
		}
	}
}
