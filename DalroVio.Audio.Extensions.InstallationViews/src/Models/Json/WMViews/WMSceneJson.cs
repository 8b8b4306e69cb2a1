namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.WMViews
{
	public class WMSceneJson
	{
		public uint Id { get; set; }
		public string Name { get; set; }
		public uint Index { get; set; }
	}
}
