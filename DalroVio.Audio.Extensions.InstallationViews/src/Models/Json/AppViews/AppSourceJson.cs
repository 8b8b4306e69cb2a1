/*
 * Source entry that adds read-only gain and mute flags, a hidden flag and a list of zone ids. The
 * base-typed IsEqual casts its argument and defers to the typed overload, which compares every
 * field plus Id and Name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.AppViews
{
    public class AppSourceJson : AppControlJson, DalroVio.Interfaces.IValuesEquatable<AppSourceJson>
    {
        public bool ReadOnlyGain { get; set; }
        public bool ReadOnlyMute { get; set; }
        
        public bool IsHidden { get; set; }
        public List<uint> PartialSupportedZones { get; set; }

        public override bool IsEqual(AppControlJson other)
        {
            return IsEqual(other as AppSourceJson);
        }

        public bool IsEqual(AppSourceJson other)
        {
            return other != null
                   && other.ReadOnlyGain == ReadOnlyGain
                   && other.ReadOnlyMute == ReadOnlyMute
                   && other.IsHidden == IsHidden
                   && PartialSupportedZones.SequenceEqual(other.PartialSupportedZones)
                   && base.IsEqual(other);
        }
    }
}
