/*
 * An immutable request command holding an address and a size. Unlike ReadDeviceData, it leaves the
 * inherited CommandId unchanged, so neither value is part of its id.
 */
using System;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands
{
    public class GetDeviceDataChecksum : Command
    {
        private readonly Int32 m_Address;
        private readonly UInt16 m_Size;

        public UInt16 Size { get { return m_Size; } }
        public Int32 Address { get { return m_Address; } }

        public GetDeviceDataChecksum(Int32 address, UInt16 size)
        {
            m_Address = address;
            m_Size = size;
        }
    }
}
