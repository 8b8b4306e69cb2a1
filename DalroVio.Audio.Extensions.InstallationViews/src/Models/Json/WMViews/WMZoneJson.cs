using System.Collections.Generic;

namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.WMViews
{
	public class WMZoneJson
	{
		public uint Id { get; set; }
		public string Name { get; set; }
		public bool ReadOnlyGain { get; set; }
		public bool ReadOnlyMute { get; set; }
		public bool ReadOnlyActiveSource { get; set; }
		public List<uint> AvailableSources { get; set; }
		public List<uint> SubZones { get; set; }
	}
}
