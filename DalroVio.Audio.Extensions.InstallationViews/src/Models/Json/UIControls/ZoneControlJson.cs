/*
 * Placed zone control with a read-only visible active source, a gain with increase and decrease
 * flags, a visible mute and the zone id. Available sources are keyed by id, and each has a name, a
 * type, and warning and hidden flags.
 */
using System.Collections.Generic;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.Generics;
using ViewModels = DalroVio.Audio.Extensions.InstallationViews.ViewModels;

namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.UIControls
{
	public class ZoneControlJson : BaseUIControlJson
	{
		public ReadOnlyVisibleValueJson<uint> ActiveSource { get; set; }
		public ReadOnlyOverflowVisibleValueJson<double> Gain { get; set; }
		public VisibleValueJson<bool> Mute { get; set; }
		public uint ZoneId { get; set; }
		public Dictionary<uint, AvailableSourceJson> AvailableSources { get; set; }
		public class AvailableSourceJson
		{
			public string Name { get; set; }
			public int Type { get; set; }
			public bool IsWarning { get; set; }
			public bool IsHidden { get; set; }
		}
	}
}
