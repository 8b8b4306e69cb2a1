using System.Collections.Generic;

namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.WMViews
{
	public class WMSourceJson
	{
		public uint Id { get; set; }
		public string Name { get; set; }
		public bool ReadOnlyGain { get; set; }
		public bool ReadOnlyMute { get; set; }
		public bool IsHidden { get; set; }
		public List<uint> PartialSupportedZones { get; set; }
	}
}
