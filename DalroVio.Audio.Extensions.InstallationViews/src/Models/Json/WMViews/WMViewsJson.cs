using System.Collections.Generic;

namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.WMViews
{
	/// <summary>
	/// The wall-mount views (one per touch panel) with the hash the install-system server compares.
	/// </summary>
	public class WMViewsJson
	{
		public List<WMViewJson> WallMountViews { get; set; }
		public string Hash { get; set; }
	}
}
