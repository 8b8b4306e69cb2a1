/*
 * Builds an outgoing write of a CRC-16 and a firmware length to the start address of the firmware
 * update block.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Write
{
    public class FirmwareUpdateRequest : BaseOutgoingMessage
    {
        public ushort Crc16{ get; set; }

        public uint FwLength{ get; set; }

        public FirmwareUpdateRequest(int tag32) :
            this(tag32, 0, 0)
        {
        }

        /// <summary>
        /// The bytes to write are computed once, here. Assigning Crc16 or FwLength later does not
        /// change them.
        /// </summary>
        public FirmwareUpdateRequest(int tag32, ushort crc16, uint fwLength) :
            base(tag32, new RCPAdvWriteParametersCollection(new FirmwareUpdateAddresses().StartAddress, 
            ComputeValue(crc16, fwLength)))
        {
            this.Crc16 = crc16;
            this.FwLength = fwLength;
        }

        private static byte[] ComputeValue(ushort shortData, uint intData)
        {
            List<byte> value = new List<byte>();
            // Gives 2 CRC bytes then 4 length bytes, 6 in all, in the machine's byte order. On a
            // little-endian host, CRC 0x1234 with length 0x10000 becomes 34 12 00 00 01 00.
            value.AddRange(BitConverter.GetBytes(shortData));
            value.AddRange(BitConverter.GetBytes(intData));
            return value.ToArray();
        }

    }
}
