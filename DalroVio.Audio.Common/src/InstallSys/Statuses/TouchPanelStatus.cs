/*
 * Describes a touch-panel device that carries a ViewId alongside the shared device fields, and
 * copies itself field by field.
 */
using DalroVio.Interfaces;
using DalroVio.Network;
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalroVio.Audio.Common.InstallSys.Statuses
{
    public class TouchPanelStatus : MatchableDeviceStatus, ICloneable<TouchPanelStatus>
    {
        public uint ViewId { get; set; }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        public TouchPanelStatus Clone()
        {
            // Copies the base fields named here plus ViewId; any base field that is not listed
            // here is left at its default in the copy.
            return new TouchPanelStatus
            {
                Id = this.Id,
                Model = this.Model,
                SerialNumber = this.SerialNumber,
                Name = this.Name,
                ViewId = this.ViewId,
                MinFirmwareVersion = this.MinFirmwareVersion,
            };
        }
    }
}
