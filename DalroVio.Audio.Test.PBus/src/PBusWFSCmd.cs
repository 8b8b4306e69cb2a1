using System;
using System.Linq;
using System.Text;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// Carries opcode, address, size and payload of a Mezzo command with an empty payload by
    /// default.
    /// </summary>
    public class PBusWFSCmd : PBusCmd
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PBusWFSCmd()
            : base()
        {
            // all the variables are set to default value by parent constructor
            // now set only the required
            m_payload = new byte[0];
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="other">Object to copy</param>
        public PBusWFSCmd(ref PBusMezzoCmd other) 
        {
            this.setOpCode(other.opcode());
            this.setAddr(other.addr());
            this.setSize(other.size());
            m_payload = new byte[0];
            // Shares the other command's payload array rather than copying it.
            this.m_payload = other.payload();
        }
    }

    public class PBusWFSCmd_fwInfo : PBusCmd
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PBusWFSCmd_fwInfo()
            : base()
        {
            // all the variables are set to default value by parent constructor
            // now set only the required
            this.setOpCode(OpCodes.PBusRead);
            // The firmware info string is 16 bytes at address 1132.
            this.setAddr(1132);
            this.setSize(16);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="other">Object to copy</param>
        public PBusWFSCmd_fwInfo(ref PBusCmd other)
        {
            this.setOpCode(other.opcode());
            this.setAddr(other.addr());
            this.setSize(other.size());
            this.setPayload(other.payload());
        }

        /// <summary>
        /// Get the FW string
        /// </summary>
        /// <param name="FWinfo"> the FW string read</param>
        /// <returns>True if all goes ok, False otherwise</returns>
        public bool GetFWInfo(ref string FWinfo)
        {

            // check OpCode is as expected
            if (OpCodes.PBusRead != this.opcode())
            {
                FWinfo = "";
                return false;
            }
            // check the payload size is as expected
            if (16 != this.payload().Count())
            {
                FWinfo = "";
                return false;
            }


            // get the payload and decode
            FWinfo = Encoding.ASCII.GetString(this.payload()).Split('\0')[0];

            // no error - return.
            return true;
        }
    }

    public class PBusWFSCmd_EraseCmd : PBusCmd
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public PBusWFSCmd_EraseCmd()
            : base()
        {
            // all the variables are set to default value by parent constructor
            // now set only the required
            this.setOpCode(OpCodes.PBusWrite);
            // Size is 4 but the payload is a single null byte, so size and payload length differ.
            this.setAddr(1246);
            this.setSize(4);
            this.setPayload(Encoding.ASCII.GetBytes("\0"));
        }
    }

    /// <summary>
    /// PBus command to let the firmware write a chunk of the new firmware.
    /// </summary>
    public class PBusWFSCmd_Firmware : PBusCmd
    {
        // true when the offset is aligned to 16 bytes
        private bool m_valid;
        /// <summary>
        /// Constructor
        /// </summary>
        public PBusWFSCmd_Firmware()
        {


        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="offset">Offset of the chunk in the firmware</param>
        /// <param name="fwToWrite">Firmware chunk to write</param>
        public PBusWFSCmd_Firmware(UInt32 offset,byte[] fwToWrite)
        {
            this.setOpCode(OpCodes.PBusWrite);
            // The chunk offset is added to a fixed base address, e.g. offset 32 gives 1049854.
            this.setAddr(1049822u + offset);

            // set the size and truncate with round to 16 (driver requirement)
            UInt32 size = (UInt32)((fwToWrite.Count() + 15) / 16 * 16);
            this.setSize(size);

            // create a new array of the correct size, and copy the input data
            byte[] newFwToWrite = new byte[size];
            // Bytes past the input in the rounded buffer stay zero.
            Array.Copy(fwToWrite, newFwToWrite, fwToWrite.Count());

            this.setPayload(newFwToWrite);

            // valid only if the offset is aligned to 16
            if (offset % 16 == 0)
            {
                m_valid = true;
            }
            else
            {
                m_valid = false;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="other">Object to copy</param>
        public PBusWFSCmd_Firmware(ref PBusWFSCmd_Firmware other)
        {
            this.setOpCode(other.opcode());
            this.setAddr(other.addr());
            this.setSize(other.size());
            this.setPayload(other.payload());

            this.m_valid = other.isValid();
        }

        // used by wfs to check the validty of the cmd
        private bool isValid()
        {
            return m_valid;
        }
    }

    /// <summary>
    /// PBus command to let the firmware updating the flash.
    /// </summary>
    public class PBusWFSCmd_fwUpdate : PBusCmd
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fwToWrite">Firmware to write</param>
        /// <param name="size">Size of the firmware</param>
        public PBusWFSCmd_fwUpdate(byte[] fwToWrite, UInt32 size)
        {
            // set the parameter
            this.setOpCode(OpCodes.PBusWrite);
            // Writes the total firmware size to address 1238; the firmware bytes argument is not
            // sent.
            this.setAddr(1238);

            // build payload
            byte[] buffer = new byte[4];
            // Size goes out as 4 bytes in host byte order.
            buffer = BitConverter.GetBytes(size);
            this.setPayload(buffer);

            // set size
            this.setSize((UInt32)buffer.Count());
        }
    }
}
