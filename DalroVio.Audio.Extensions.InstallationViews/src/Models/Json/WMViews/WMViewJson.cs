using System.Collections.Generic;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.Generics;

namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.WMViews
{
	/// <summary>
	/// Wall-mount view of one touch panel: which sections it shows and what it may control.
	/// </summary>
	public class WMViewJson : BaseViewJson
	{
		public bool ShowScenes { get; set; }
		public bool ShowPower { get; set; }
		public bool ShowZones { get; set; }
		public bool ShowSubZones { get; set; }
		public bool ReadOnlyScenes { get; set; }
		public bool ReadOnlyPower { get; set; }
		public List<WMSourceJson> Sources { get; set; }
		public List<WMSceneJson> Scenes { get; set; }
		public List<WMZoneJson> Zones { get; set; }
		public List<WMSubZoneJson> SubZones { get; set; }
	}
}
