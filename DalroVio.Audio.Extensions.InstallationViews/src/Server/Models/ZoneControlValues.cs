/*
 * Builds the gain and zone snapshot for a single-zone or multi-zone control. Both FromControl
 * overloads read each zone's editable gain in dB and convert it to linear for Value. They set
 * CanIncrease and CanDecrease by comparing that dB value with the range bounds, and a blocked gain
 * clears both flags. The multi-zone overload takes the first zone's gain as the shared value,
 * widens the range to the union of all zones' ranges, and flags Mismatch when any zone differs.
 * Each zone is flattened through ZoneControlValuesZone.FromZone, which also maps its subzones.
 */
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.Entities.Components.Generic;
using DalroVio.Mathematics;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.UIControls;

namespace DalroVio.Audio.Extensions.InstallationViews.Server.Models
{
    public class ZoneControlValues
    {
        public OverflowValue<double> Gain { get; set; }
        public List<ZoneControlValuesZone> Zones { get; set; }

        public static ZoneControlValues FromControl(ZoneControl zoneControl)
        {
            var zone = zoneControl.Zone;
            // A control with no zone yields an empty object, with Gain and Zones left null.
            if (zone is null)
                return new ZoneControlValues();

            // Valori di default per Blaze/Brera
            double maximum = 15;
            double minimum = -60;
            //Usa il massimo e il minimo definiti dallo stato
            if (zone.ProvideGain.StateDetails is IRangedStateDetails<double> stateDetails)
            {
                minimum = stateDetails.Minimum;
                maximum = stateDetails.Maximum;
            }

            // Bounds are compared in dB, before conversion: a dbValue of 15 with maximum 15 gives
            // CanIncrease false, and a blocked gain clears both flags whatever the value.
            double dbValue = zone.ProvideGain.EditableState;
            return new ZoneControlValues
            {
                Gain = new OverflowValue<double>
                {
                    Value = dbValue.DbToLinear(),
                    CanIncrease = !zone.IsGainBlocked && dbValue < maximum,
                    CanDecrease = !zone.IsGainBlocked && dbValue > minimum,
                    Mismatch = false
                },
                Zones = new List<ZoneControlValuesZone> { ZoneControlValuesZone.FromZone(zone) }
            };
        }

        /// <summary>
        /// With no zones, Gain stays null and Zones is an empty list, unlike the single-zone
        /// overload, which leaves Zones null.
        /// </summary>
        public static ZoneControlValues FromControl(MultiZoneControl zoneControl)
        {
            var r = new ZoneControlValues
            {
                Zones = new List<ZoneControlValuesZone>()
            };

            if (zoneControl.Zones.Count == 0)
                return r;

            // The bounds start at opposite infinities so the first ranged zone sets both of them;
            // if no zone has ranged details, both step flags end up false.
            var maximum = double.NegativeInfinity;
            var minimum = double.PositiveInfinity;
            // The first zone's gain is the reference: gains of -10, -10 and -6 give a Value from
            // -10 dB and Mismatch true.
            var zonesGain = zoneControl.Zones[0].ProvideGain.EditableState;
            var zoneGainMismatch = false;
            var gainBlocked = false;
            foreach (var zone in zoneControl.Zones)
            {
                if (zone.ProvideGain.StateDetails is IRangedStateDetails<double> stateDetails)
                {
                    if (stateDetails.Maximum > maximum)
                        maximum = stateDetails.Maximum;

                    if (stateDetails.Minimum < minimum)
                        minimum = stateDetails.Minimum;
                }

                if (zone.ProvideGain.EditableState != zonesGain)
                    zoneGainMismatch = true;

                // One blocked zone disables stepping for the whole group.
                if (zone.IsGainBlocked)
                    gainBlocked = true;

                r.Zones.Add(ZoneControlValuesZone.FromZone(zone));
            }

            // The range is the union of all zones: with ranges -60..10 and -40..15 and a shared
            // gain of 12, CanIncrease is true even though the first zone's maximum is 10.
            r.Gain = new OverflowValue<double>
            {
                Value = zonesGain.DbToLinear(),
                Mismatch = zoneGainMismatch,
                CanIncrease = !gainBlocked && zonesGain < maximum,
                CanDecrease = !gainBlocked && zonesGain > minimum
            };

            return r;
        }
    }

    public class ZoneControlValuesZone
    {
        public uint Id { get; set; }
        public string Name { get; set; }
        public uint? ActiveSource { get; set; }
        public bool? ActiveSourceReadOnly { get; set; }
        public double? Gain { get; set; }
        public bool? Mute { get; set; }
        public List<ZoneControlValuesSubZone> SubZones { get; set; }

        public class ZoneControlValuesSubZone
        {
            public uint Id { get; set; }
            public string Name { get; set; }
            public double? Gain { get; set; }

            /// <summary>
            /// Subzone gain is converted from dB to linear, like the zone-level gains.
            /// </summary>
            public static ZoneControlValuesSubZone FromSubZone(ISubZone subZone)
            {
                return new ZoneControlValuesSubZone
                {
                    Id = subZone.SubZoneId,
                    Gain = subZone.ProvideGain.EditableState.DbToLinear(),
                    Name = subZone.Name
                };
            }
        }

        /// <summary>
        /// ActiveSource falls back to 0 when no source is set. The source is read-only when it is
        /// an IPrioritySourceGpiEntity or when the zone blocks source changes.
        /// </summary>
        public static ZoneControlValuesZone FromZone(IZone zone)
        {
            return new ZoneControlValuesZone
            {
                Id = zone.ZoneId,
                ActiveSource = zone.ActiveSource?.SourceId ?? 0,
                Gain = zone.ProvideGain.EditableState.DbToLinear(),
                Mute = zone.ProvideMute.EditableState,
                Name = zone.Name,
                SubZones = zone.SubZones.Select(ZoneControlValuesSubZone.FromSubZone).ToList(),
                ActiveSourceReadOnly = zone.ActiveSource is IPrioritySourceGpiEntity || zone.IsActiveSourceBlocked
            };
        }
    }
}
