/*
 * Holds a sub-zone's id, name, speaker ids and optional gain limits, and makes copies of itself
 * through Clone.
 */
using System;
using System.Collections.Generic;
using DalroVio.Interfaces;

namespace DalroVio.Audio.Common.InstallSys.Statuses
{
    public class SubZoneStatus : ICloneable<SubZoneStatus>
    {
        public uint Id { get; set; }
        public string Name { get; set; }
        public List<uint> Speakers { get; set; }
        
        public bool GainLimitsEnable { get; set; }
        public double MaxGainLimit { get; set; }
        public double MinGainLimit { get; set; }

        public SubZoneStatus Clone()
        {
            // Speakers must be non-null, because the List constructor throws on null. It is copied
            // into a new list, so edits to the copy's list leave this one unchanged.
            return new SubZoneStatus
            {
                Id = this.Id,
                Name = this.Name,
                Speakers = new List<uint>(Speakers),
                GainLimitsEnable = this.GainLimitsEnable,
                MaxGainLimit = this.MaxGainLimit,
                MinGainLimit = this.MinGainLimit,
            };
        }
        
        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
