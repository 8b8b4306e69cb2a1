/*
 * Represents a Verso device status with no fields of its own, copied through the base fields it
 * names.
 */
using System;
using DalroVio.Interfaces;
using DalroVio.Network;

namespace DalroVio.Audio.Common.InstallSys.Statuses
{
    public class VersoStatus : MatchableDeviceStatus, ICloneable<VersoStatus>
    {
        /// <summary>
        /// The non-generic Clone forwards to the typed one, so both give the same copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        public VersoStatus Clone()
        {
            return new VersoStatus
            {
                Id = this.Id,
                Model = this.Model,
                SerialNumber = this.SerialNumber,
                Name = this.Name,
                MinFirmwareVersion = this.MinFirmwareVersion,
            };
        }
    }
}
