/*
 * Holds one zone's state within a scene: source selection, filters, gain and mute, with copy and
 * value comparison. Clone and IsEqual treat a missing priority list differently. Clone rebuilds a
 * default list, while IsEqual matches a null list only with another null.
 */
using DalroVio.Extensions;
using DalroVio.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Common.InstallSys.Statuses
{
    public class ZoneSceneStatus : IValuesEquatable<ZoneSceneStatus>, ICloneable<ZoneSceneStatus>
    {
        public uint ActiveSource { get; set; }
        public List<uint> ActiveSourceByPriority { get; set; } = null!;
        public List<IirFilterStatus> Filters { get; set; } = null!;
        public double Gain { get; set; }
        public bool Mute { get; set; }
        public uint ZoneId { get; set; }

        public List<uint> GetActiveSourceByPriorityCloneOrDefault()
        {
            // Returns a copy of the list or, when it is null, a fresh default; for example,
            // ActiveSource 5 with no list gives [5, 0].
            return ActiveSourceByPriority?.ToList() ?? GetDefaultActiveSourceByPriorityList(this.ActiveSource);
        }
        
        public static List<uint> GetDefaultActiveSourceByPriorityList(uint activeSource = 0)
        {
            return new List<uint>()
            {
                activeSource,
                0,
            };
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        public ZoneSceneStatus Clone()
        {
            // Filters must be non-null, and each filter is cloned. The priority list comes from
            // the copy-or-default helper, so a clone always has one.
            return new ZoneSceneStatus
            {
                ActiveSource = this.ActiveSource,
                Gain = this.Gain,
                ZoneId = this.ZoneId,
                Mute = this.Mute,
                Filters = this.Filters.Select(x => x.Clone()).ToList(),
                ActiveSourceByPriority = GetActiveSourceByPriorityCloneOrDefault(),
            };
        }
        
        public bool IsEqual(ZoneSceneStatus other)
        {
            // Gains within 0.0001 count as equal, so 1.00005 and 1.0 match. Priority lists compare
            // in order; two null lists are equal, but a null list never equals a non-null one.
            return 
                ZoneId == other.ZoneId &&
                Math.Abs(Gain - other.Gain) < 0.0001 &&
                Mute == other.Mute &&
                ActiveSource == other.ActiveSource && 
                Filters.IsEqual(other.Filters) &&
                (other.ActiveSourceByPriority == null ? ActiveSourceByPriority == null : ActiveSourceByPriority?.SequenceEqual(other.ActiveSourceByPriority) ?? false);
        }
    }
}
