namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.WMViews
{
	public class WMSubZoneJson
	{
		public uint Id { get; set; }
		public string Name { get; set; }
		public bool ReadOnlyGain { get; set; }
	}
}
