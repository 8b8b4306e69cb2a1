/*
 * Maps a signal source to an alarm severity. Only a DigitalSignalSource whose root is a Flexa,
 * whose model implements ICanSwitchDanteConfig and whose Dante property is set can yield Warning.
 * Every other case gives None.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Models.Flexa;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Network;

namespace DalroVio.Audio.Models.Flexa.Extensions
{
	public static class SignalSourceExtensions
	{
		public static AlarmSeverity GetSourceAlarmSeverity(this ISignalSource source)
		{
			var ret = AlarmSeverity.None;
			if (!(source is DigitalSignalSource))
			{
				return ret;
			}

			var flx1Bank = source.RootEntity as Flexa;
			if (flx1Bank == null)
			{
				return ret;
			}

			if (!(flx1Bank.Model is ICanSwitchDanteConfig))
			{
				return ret;
			}

			var dante = flx1Bank.Dante;
			if (dante == null)
			{
				return ret;
			}

			var globalIndex = source.GlobalIndex;
			// GlobalIndex is checked against a ceiling for each configuration: _1Tx1Rx allows 0–1,
			// and both _2Tx2Rx and _4Tx4Rx allow 0–3. So index 2 warns under _1Tx1Rx but not under
			// _2Tx2Rx, and Disabled or any other value never warns.
			switch (dante.Configuration.RemoteState)
			{
				case DanteConfig._1Tx1Rx:
					ret = globalIndex <= 1 ? AlarmSeverity.None : AlarmSeverity.Warning;
					break;
				case DanteConfig._4Tx4Rx:
				case DanteConfig._2Tx2Rx:
					ret = globalIndex <= 3 ? AlarmSeverity.None : AlarmSeverity.Warning;
					break;
				case DanteConfig.Disabled:
					ret = AlarmSeverity.None;
					break;
				default:
					ret = AlarmSeverity.None;
					break;
			}

			return ret;
		}
	}
}
