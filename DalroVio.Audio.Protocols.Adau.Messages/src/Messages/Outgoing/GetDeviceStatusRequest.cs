/*
 * Polls device status with two reads in one request, allowing 3.5 s before the timeout. The first
 * is a block of length 28 from the PARAMETER area, the second is the MuteSw register.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;
using System;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class GetDeviceStatusRequest : BaseOutgoingMessage
    {
        public GetDeviceStatusRequest(string destinationID, int tag32, uint moduleAddress)
            : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR) { }

        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            // GetVUMeterRequest reads from this same start address but only 8 of it.
            yield return new RCPReadParametersCollection(Address.Compute(ModuleId, Addresses.PARAMETER), 28);
            yield return new RCPReadParametersCollection(Address.Compute(ModuleId, Addresses.MuteSw), Addresses.MuteSw_LENGTH);
        }

        /// <summary>
        /// 3500 ms instead of the base default.
        /// </summary>
        public override TimeSpan Timeout => TimeSpan.FromMilliseconds(3500);
    }
}
