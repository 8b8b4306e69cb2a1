using System;
using System.Linq;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// PBus command to set the Noise Gate
    /// </summary>
    public class PBusMezzoCmd_NoiseGate : PBusMezzoCmd
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ch">Channel where read the noise gate (ch0, ch1, or both</param>
        public PBusMezzoCmd_NoiseGate(mezzoTypeOfMeas ch) : base()
        {
            // all the variables are set to default value by parent constructor
            // now set only the required
            this.setOpCode(OpCodes.PBusRead);
            // The enum value is used directly as the register address, so its numeric value must
            // match the device map.
            this.setAddr((uint)ch);
            this.setSize(1);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="enable">If 1 noise gate is enable, if 0 it is disable</param>
        /// <param name="ch">Channel where apply the noise gate (ch0, ch1, or both</param>
        public PBusMezzoCmd_NoiseGate(byte enable, mezzoTypeOfMeas ch) : base()
        {
            // set the parameter
            this.setOpCode(OpCodes.PBusWrite);
            // Same address rule as the read constructor: the enum value is the address.
            this.setAddr((uint)ch);
            this.setSize(1);
            // build payload
            byte[] buffer = new byte[1];
            // The byte is sent unchanged; only 1 and 0 are described for enable and disable.
            buffer[0] = (enable);
            this.setPayload(buffer);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="other">Object to copy</param>
        public PBusMezzoCmd_NoiseGate(ref PBusCmd other) 
        {
            this.setOpCode(other.opcode());
            this.setAddr(other.addr());
            this.setSize(other.size());
            // Copies the received fields for typed decoding.
            this.setPayload(other.payload());
        }

        /// <summary>
        /// Get  the noise gate config from the payload
        /// </summary>
        /// <param name="enabled">Noise gate enable read</param>
        /// <returns>True if all goes ok, False otherwise</returns>
        public bool GetData(ref byte enabled)
        {
            // check OpCode is as expected
            if (OpCodes.PBusRead != this.opcode())
            {
                // Failure yields 0, which matches a disabled gate, so check the return value.
                enabled = 0;
                return false;
            }
            // check the payload size is as expected
            if (1 != this.payload().Count())
            {
                enabled = 0;
                return false;
            }
            // get the payload and decode
            enabled = (this.payload()[0]);

            // no error - return.
            return true;
        }
    }
}
