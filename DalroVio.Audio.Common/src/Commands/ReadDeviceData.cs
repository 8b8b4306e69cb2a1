using System;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands
{
    public class ReadDeviceData : Command
    {
        private readonly Int32 m_Address;
        private readonly UInt16 m_Size;

        public UInt16 Size { get { return m_Size; } }
        public Int32 Address { get { return m_Address; } }
        /// <summary>
        /// Address and size are joined with a separator, so each pair gives its own id: address
        /// 1 with size 23 gives "1:23" and address 12 with size 3 gives "12:3".
        /// </summary>
        public override String CommandId { get { return (base.CommandId + m_Address.ToString() + ":" + m_Size.ToString()); } }

        public ReadDeviceData(Int32 address, UInt16 size)
        {
            m_Address = address;
            m_Size = size;
        }
    }
}
