/*
 * Decides whether zones can be assigned to a Flexa by comparing a model-derived limit with the
 * distinct zones already on its Zoneables together with the requested ones.
 */
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities.InstallSys;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Models.Flexa;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Extensions;

namespace DalroVio.Audio.Models.Flexa.Extensions
{
	public static class ZonesExtension
	{
		public static bool CanAssignZones(this Flexa flexa, IZone zoneToAssign) => flexa.CanAssignZones(zoneToAssign.ToEnumerable());

		public static bool CanAssignZones(this Flexa flexa, IEnumerable<IZone> zonesToAssign)
		{
			var list = zonesToAssign.AsList();
			// An empty request is accepted even when the model fails the SupportInstSys check.
			if (list.Count == 0)
				return true;

			if (!(flexa.Model is ICanSupportInstSysModel) || !((ICanSupportInstSysModel)flexa.Model).SupportInstSys)
				return false;

			int maxZones;
			var check = flexa.Model as ILimitMaxZones;

			// An ILimitMaxZones model gives the limit directly. Otherwise the limit is one zone
			// per input channel with ISupportSourceMonoMix and one per channel pair without it, so
			// 8 inputs give 8 or 4.
			if (check != null)
				maxZones = check.MaxZones;
			else
				maxZones = flexa.Model is ISupportSourceMonoMix ? flexa.NumberOfInputChannels : flexa.NumberOfInputChannels / 2;

			var zones = flexa.Zoneables.SelectMany(x => x.Zones).Merge(list).Distinct();
			return !zones.CountGreaterThan(maxZones);
		}
	}
}
