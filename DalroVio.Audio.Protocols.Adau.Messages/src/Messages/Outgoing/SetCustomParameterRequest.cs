/*
 * Writes one integer value at 0x0400 plus a caller offset inside a module. It is sent as two bytes
 * when size is 2 and as four bytes otherwise, both in host byte order.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using System;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class SetCustomParameterRequest : BaseOutgoingMessage
    {
        int m_value;
        int m_size;
        int m_offset;

        public SetCustomParameterRequest(string destinationID, int tag32, uint moduleAddress, int offset, int size, int value)
            : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR)
        {
            m_value = value;
            m_offset = offset;
            m_size = size;
        }

        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            // Any size other than 2, including 0 or 1, falls to the four-byte branch. With size 2
            // the value is cast to Int16, so 70000 is sent as 4464. An offset of 0x10 targets
            // 0x0410.
            if (m_size == 2)
                yield return new RCPWriteParametersCollection(Address.Compute(ModuleId, (uint)(0x0400 + m_offset)), BitConverter.GetBytes((Int16)m_value));
            else
                yield return new RCPWriteParametersCollection(Address.Compute(ModuleId, (uint)(0x0400 + m_offset)), BitConverter.GetBytes(m_value));
        }
    }
}
