using System;
using System.Linq;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// PBus command to access the field containing General Alarms value
    /// </summary>
    public class PBusMezzoCmd_GeneralAlarms : PBusCmd
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public PBusMezzoCmd_GeneralAlarms() : base()
        {
            // all the variables are set to default value by parent constructor
            // now set only the required
            this.setOpCode(OpCodes.PBusRead);
            // One-byte alarm field at address 46678; only reading is offered.
            this.setAddr(46678);
            this.setSize(1);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="other">Object to copy</param>
        public PBusMezzoCmd_GeneralAlarms(ref PBusCmd other)
        {
            this.setOpCode(other.opcode());
            this.setAddr(other.addr());
            this.setSize(other.size());
            // Copies the received fields so GetValue can decode them.
            this.setPayload(other.payload());
        }

        /// <summary>
        /// Get the general alarms from the payload data
        /// </summary>
        /// <param name="alarm">Value of the alarm</param>
        /// <returns>True if all goes ok, False otherwise</returns>
        public bool GetValue(ref int alarm)
        {
            // check OpCode is as expected
            if (OpCodes.PBusRead != this.opcode())
            {
                // Failure yields 0 and false, so check the return value rather than the alarm.
                alarm = 0;
                return false;
            }
            // check the payload size is as expected
            if (1 != this.payload().Count())
            {
                alarm = 0;
                return false;
            }
            // get the payload and decode
            alarm = this.payload()[0];

            // no error - return.
            return true;
        }
    }
}
