/*
 * Zone control that also carries a set of zones. Each zone has an id, a name, an active source, a
 * gain, mute, sub-zones with their own gain, and available sources keyed by id. The mute value and
 * the wrapped values are marked to be left out of hashing.
 */
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.Generics;

namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.UIControls
{
    public class MultiZoneControlJson : ZoneControlJson
    {
        public ZonesJson[] Zones { get; set; }

        public class SubZonesJson
        {
            public uint Id { get; set; }
            public string Name { get; set; }
            public ReadOnlyValueJson<double> Gain { get; set; }
        }

        public class ZonesJson
        {
            public uint Id { get; set; }
            public string Name { get; set; }
            public ReadOnlyValueJson<uint> ActiveSource { get; set; }
            public ReadOnlyValueJson<double> Gain { get; set; }
            [IgnoreInHash] public bool Mute { get; set; }
            public SubZonesJson[] SubZones { get; set; }
            public System.Collections.Generic.Dictionary<uint, AvailableSourceJson> AvailableSources { get; set; }
        }
    }
}
