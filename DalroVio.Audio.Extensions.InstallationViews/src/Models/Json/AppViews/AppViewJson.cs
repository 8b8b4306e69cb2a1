/*
 * Saved app view: display flags, read-only flags, and lists of sources, scenes, zones and
 * sub-zones on top of the shared view fields. FromJson turns a record into an app view model and
 * resolves zone and sub-zone ids against live entities from the audio plugin host, found through
 * IoC. IsEqual compares records by value, and it casts base-typed arguments, so other view kinds
 * compare unequal.
 */
using DalroVio.Audio.Windows;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.Generics;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels;
using DalroVio.Interfaces;
using ViewModels = DalroVio.Audio.Extensions.InstallationViews.ViewModels;
using Caliburn.Micro;
using DalroVio.Extensions;

namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.AppViews
{
	public class AppViewJson : BaseViewJson, IValuesEquatable<AppViewJson>
	{
		public bool ShowScenes { get; set; }
		public bool ShowPower { get; set; }
		public bool ShowZones { get; set; }
		public bool ShowSubZones { get; set; }
		public bool ReadOnlyScenes { get; set; }
		public bool ReadOnlyPower { get; set; }
		public List<AppSourceJson> Sources { get; set; }
		public List<AppSceneJson> Scenes { get; set; }
		public List<AppZoneJson> Zones { get; set; }
		public List<AppSubZoneJson> SubZones { get; set; }

		public static ViewModels.Controls.AppView FromJson(AppViewJson json, ViewModels.AppViews parent)
		{
			// RequirePasscode follows a non-empty Code; when Code is empty, the stored code
			// becomes the passcode. For example, Code "" and StoredCode "1234" give no requirement
			// but Passcode "1234".
			var vmAppView = new ViewModels.Controls.AppView(parent, json.Id)
			{
				Name = json.Name,
				IsPrivate = json.Hidden,
				ZonesEnabled = json.ShowZones || json.ShowSubZones,
				PowerEnabled = json.ShowPower,
				ScenesEnabled = json.ShowScenes,
				RequirePasscode = !string.IsNullOrEmpty(json.Code),
				Passcode = string.IsNullOrEmpty(json.Code) ? json.StoredCode : json.Code
			};

			if (json.Zones != null)
			{
				// Zone ids are matched to the host's IZone entities by ZoneId; any id with no live
				// zone is dropped.
				var zones = IoC.Get<IAudioPluginHost>().AudioSystem.Entities.OfType<DalroVio.Audio.Common.Windows.Zones.IZone>().ToList();
				vmAppView.SelectedZones.AddRange(zones.Where(x => json.Zones.Any(y => y.Id == x.ZoneId)));
			}

			// Sub-zones are restored only when no zone was selected, so selected zones take
			// precedence over sub-zones.
			if (json.SubZones != null && vmAppView.SelectedZones.Count == 0)
			{
				// The sub-zones of every live zone are flattened into one list and matched by
				// SubZoneId.
				var subZones = IoC.Get<IAudioPluginHost>().AudioSystem.Entities.OfType<DalroVio.Audio.Common.Windows.Zones.IZone>()
					.SelectMany(x => x.SubZones).ToList();
				vmAppView.SelectedSubZones.AddRange(subZones.Where(x => json.SubZones.Any(y => y.Id == x.SubZoneId)));
			}

			return vmAppView;
		}

		public override bool IsEqual(BaseViewJson other)
		{
			return IsEqual(other as AppViewJson);
		}

		/// <summary>
		/// Compares all six flags, then each list through the IsEqual extension, and finally the
		/// shared view fields.
		/// </summary>
		public bool IsEqual(AppViewJson other)
		{
			return other != null
			       && ShowSubZones == other.ShowSubZones && ShowPower == other.ShowPower
			       && ShowScenes == other.ShowScenes && ShowZones == other.ShowZones
			       && ReadOnlyPower == other.ReadOnlyPower && ReadOnlyScenes == other.ReadOnlyScenes
			       && SubZones.IsEqual(other.SubZones)
			       && Zones.IsEqual(other.Zones)
			       && Scenes.IsEqual(other.Scenes)
			       && Sources.IsEqual(other.Sources)
			       && base.IsEqual(other);
		}
	}
}
