/*
 * Represents a views-host device status with no fields of its own, copied through the base fields
 * it names.
 */
using System;
using DalroVio.Interfaces;
using DalroVio.Network;

namespace DalroVio.Audio.Common.InstallSys.Statuses
{
    public class ViewsHostStatus : MatchableDeviceStatus, ICloneable<ViewsHostStatus>
    {

        /// <summary>
        /// The non-generic Clone forwards to the typed one, so both return the same kind of copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }
        
        public ViewsHostStatus Clone()
        {
            return new ViewsHostStatus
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
