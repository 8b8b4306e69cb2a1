/*
 * Asks the module for a CRC over `Size` bytes starting at offset 131072 of its address space, sent
 * with priority 6 and given a 15 second timeout.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class CRCFirmwareRequest : BaseOutgoingMessage
    {
        public ushort Size { get; private set; }

        public CRCFirmwareRequest(string destinationID, int tag32, uint moduleAddress, ushort size)
            : base(destinationID, tag32, moduleAddress, 6)
        {
            Size = size;
        }

        public override TimeSpan Timeout => TimeSpan.FromSeconds(15.0);

        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            yield return new RCPReadCRCParametersCollection(Address.Compute(ModuleId, 131072u), Size);
        }
    }
}
