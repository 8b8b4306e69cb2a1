/*
 * Holds a device's identity fields, taken from the base class, together with Dante and AES67
 * flags, its sources, its speaker ids and two lists of channel ids. Clone deep-copies all of them
 * so the copy can be edited on its own.
 */
using DalroVio.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Common.InstallSys.Statuses
{
    public class DeviceStatus : MatchableDeviceStatus, ICloneable<DeviceStatus>
    {
        public List<uint> AvailableSourceChannels { get; set; }

        public List<uint> AvailableTxTransmitterChannels { get; set; }

        #region Public Properties

        public bool IsAES67 { get; set; }

        public bool IsDante { get; set; }

        public List<DeviceSourceStatus> Sources { get; set; }

        public List<uint> Speakers { get; set; }

        #endregion Public Properties

        #region Public Methods

        object System.ICloneable.Clone() => Clone();

        /// <summary>
        /// Sources and Speakers must be non-null here, because Select and the List copy constructor
        /// throw on null; the two channel lists may be null and simply stay null in the copy
        /// through the ?. operator. The class sets no defaults, so a new instance needs Sources and
        /// Speakers assigned before this call.
        /// </summary>
        public DeviceStatus Clone()
        {
            return new DeviceStatus
            {
                Id = Id,
                Model = Model,
                Name = Name,
                SerialNumber = SerialNumber,
                IsDante = IsDante,
                IsAES67 = IsAES67,
                Sources = Sources.Select(x => x.Clone()).ToList(),
                Speakers = new List<uint>(Speakers),
                AvailableSourceChannels = AvailableSourceChannels?.ToList(),
                AvailableTxTransmitterChannels = AvailableTxTransmitterChannels?.ToList(),
                MinFirmwareVersion = MinFirmwareVersion
            };
        }

        #endregion Public Methods
    }
}
