using System;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// Base of the Mezzo commands: opcode, address, size and payload, with an empty payload by
    /// default; each derived command sets its own register.
    /// </summary>
    public class PBusMezzoCmd : PBusCmd
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PBusMezzoCmd()
            : base()
        {
            m_payload = new byte[0];
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="other">Object to copy</param>
        public PBusMezzoCmd(ref PBusCmd other)
        {
            this.setOpCode(other.opcode());
            this.setAddr(other.addr());
            this.setSize(other.size());
            this.setPayload(other.payload());
        }
    }
}
