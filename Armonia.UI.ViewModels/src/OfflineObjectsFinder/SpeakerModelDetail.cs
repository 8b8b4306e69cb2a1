/*
 * Describes one speaker model entry for the finder's search list, copying brand, family, model and
 * application names from a speaker configuration. For a HiZ-capable preset with exactly one way,
 * every voltage group of that way's rated-power taps is flattened into TransformerPowerTap items,
 * each pairing a tap value with its group's voltage. Any other preset gets an empty tap list. The
 * four names joined by spaces form the display name, and a lowercased copy of it serves as the key
 * for substring filtering.
 */
using System.Collections.Generic;
using System.Linq;
using Armonia.UI.OfflineObjectsFinder;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Audio.Windows.Speakers;

namespace Armonia.UI.ViewModels.OfflineObjectsFinder
{
	public class SpeakerModelDetail: ModelComponent, IModelDetail
	{
		private readonly string m_searchDisplayname;

		private readonly string m_searchKey;

		public SpeakerConfiguration SpeakerPreset { get; private set; }

		public string Family { get; private set; }

		public string Brand { get; private set; }

		public string Model { get; private set; }

		public string Application { get; private set; }

		public override string SearchDisplayName { get { return m_searchDisplayname; } }

		public IReadOnlyList<BaseTransformerPowerTap> AvailablePowerTaps { get; private set; }

		public SpeakerModelDetail(string name, SpeakerConfiguration speakerPreset) : base(name)
		{
			SpeakerPreset = speakerPreset;
			Brand = SpeakerPreset.BrandName;
			Family = SpeakerPreset.FamilyName;
			Model = SpeakerPreset.ModelName;
			Application = SpeakerPreset.ApplicationName;
			
			var taps = new List<BaseTransformerPowerTap>();
			if (speakerPreset.Ways.Count == 1)
			{
				var ratedPower = speakerPreset.Ways[0].RatedPower;
				if (speakerPreset.HiZCapable)
				{
					foreach (var tap in ratedPower.Tapses)
					{
						// Each tap value in a group becomes one entry, so a group with three
						// values at one voltage adds three entries.
						taps.AddRange(tap.Taps.Select(value => new TransformerPowerTap(value, tap.Voltage)));
					}
				}
			}
			AvailablePowerTaps = taps;
			m_searchDisplayname = string.Join(" ", Brand, Family, Model, Application);
			m_searchKey = m_searchDisplayname.ToLower();
		}

		public bool FilterMatch(string filter)
		{
			// Both sides are lowercased, so matching ignores case. For example, the filter "PRO"
			// matches a display name containing "Pro".
			return m_searchKey.Contains(filter.ToLower());
		}

	}
}
