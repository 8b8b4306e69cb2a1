/*
 * Holds a zone's id, name, member speakers, allowed sources, sub-zone ids and optional gain
 * limits, and produces copies with independent lists through Clone.
 */
using System;
using System.Collections.Generic;
using DalroVio.Interfaces;

namespace DalroVio.Audio.Common.InstallSys.Statuses
{
    public class ZoneStatus : ICloneable<ZoneStatus>
    {
        public uint Id { get; set; }
        public string Name { get; set; }
        public List<uint> Speakers { get; set; }
        public List<uint> AvailableSources { get; set; }
        public List<uint> SubZones { get; set; }
        
        public bool GainLimitsEnable { get; set; }
        public double MaxGainLimit { get; set; }
        public double MinGainLimit { get; set; }

        public ZoneStatus Clone()
        {
            // Speakers, AvailableSources and SubZones must all be non-null, because the List
            // constructor throws on null. Each is copied, so changes to a clone's lists leave the
            // original's lists untouched.
            return new ZoneStatus
            {
                Id = Id,
                Name = Name,
                Speakers = new List<uint>(Speakers),
                AvailableSources = new List<uint>(AvailableSources),
                SubZones = new List<uint>(SubZones),
                MaxGainLimit = this.MaxGainLimit,
                MinGainLimit = this.MinGainLimit,
                GainLimitsEnable = this.GainLimitsEnable,
            };
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
