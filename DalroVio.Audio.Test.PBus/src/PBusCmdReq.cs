using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// Request side of a bus command: opcode, 32-bit address, 32-bit size and an optional payload,
    /// parsed from a 9-byte header followed by data.
    /// </summary>
    public class PBusCmdReq : PBusCmd
    {
        //default constructs class with 0 size payload.
        public PBusCmdReq()
        {
            // Starts with an empty payload, not null, so payload() on a fresh request never
            // returns null.
            m_payload = new byte[0];
        }
        //creates this class with a copy values  and payload
        public PBusCmdReq(ref PBusCmdReq other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            // This empty array is replaced on the next line; only the second assignment has any
            // effect.
            m_payload = new byte[0];
            // Shares the source's payload array rather than copying it, as far as this code shows,
            // so changing one command's payload bytes can show up in the other.
            m_payload = other.payload();
        }
        /// <summary>
        /// Every constructor from here on repeats the same field copy for one concrete command
        /// type; a new command type needs its own overload here, because the parameter is passed by
        /// ref with an exact type.
        /// </summary>
        public PBusCmdReq(ref PBusCmd other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }
        public PBusCmdReq(ref PBusCmd_DiscoveryCmd other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }
        public PBusCmdReq(ref PBusCmd_HwModel other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }
        public PBusCmdReq(ref PBusCmd_fwInfo other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }
        public PBusCmdReq(ref PBusCmd_AlimfwVersion other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }
        public PBusCmdReq(ref PBusCmd_Serial other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }
        public PBusCmdReq(ref PBusCmd_Model other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }
        public PBusCmdReq(ref PBusCmd_MacAddr other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }
        public PBusCmdReq(ref PBusCmd_EraseCmd other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }
        public PBusCmdReq(ref PBusCmd_Firmware other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }
        public PBusCmdReq(ref PBusCmd_fwUpdate other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }
        public PBusCmdReq(ref PBusCmd_McuFanCurrent other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }
        public PBusCmdReq(ref PBusCmd_GenericStatus other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }
        public PBusCmdReq(ref PBusCmd_CRC other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }
        public PBusCmdReq(ref PBusCmd_LedsOn other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }
        public PBusCmdReq(ref PBusCmd_Reboot other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }
        public PBusCmdReq(ref PBusCmd_SelfTestAction other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }
        public PBusCmdReq(ref PBusCmd_SelfTestStatus other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }
        public PBusCmdReq(ref PBusCmd_SelfTestResuts other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }
        public PBusCmdReq(ref PBusMezzoCmd_Info other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }
        public PBusCmdReq(ref PBusMezzoCmd_InfoRW other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }
        public PBusCmdReq(ref PBusMezzoCmd_AddressMode other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }
        public PBusCmdReq(ref PBusMezzoCmd_EraseCmd other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }
        public PBusCmdReq(ref PBusMezzoCmd_Firmware other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }
        public PBusCmdReq(ref PBusMezzoCmd_fwUpdate other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }
        public PBusCmdReq(ref PBusMezzoCmd_fwInfo other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }
        public PBusCmdReq(ref PBusDSP4Cmd_DiscoveryCmd other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }
        public PBusCmdReq(ref PBusDSP4Cmd_MacAddr other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }

        //The PBusCmd base class malloc's space for the payload.
        //We will ovverride that functionality here.
        //Fill this class with raw stream, this does not use payload. 
        public UInt32 inByteStream(List<byte> inputStream)
        {
            //if there is not enough char for minumum command the exit
            if (inputStream.Count() < 9)
                return 0;

            //get the payload for each component of the command
            byte opCode = inputStream[0];
            // Header layout: byte 0 is the opcode, bytes 1-4 the address, bytes 5-8 the size, both
            // read in the machine's byte order by BitConverter (little-endian on usual .NET
            // targets).
            UInt32 Addr;
            UInt32 Size;
            byte[] bufAddr = new byte[4];
            // Example: bytes 01 00 00 04 at positions 1-4 give Addr 0x04000001 on a little-endian
            // host.
            inputStream.CopyTo(1, bufAddr, 0, 4);
            Addr = BitConverter.ToUInt32(bufAddr, 0);
            byte[] bufSize = new byte[4];
            inputStream.CopyTo(5, bufSize, 0, 4);
            // Size is used on the next check without a range limit, so 9 + Size is computed as a
            // 32-bit unsigned sum and can wrap for values near UInt32.MaxValue.
            Size = BitConverter.ToUInt32(bufSize, 0);

            //ensure we have enough data in the buffer to completely
            //construct our command, if not return 0
            if (inputStream.Count() < (9 + (opCode == (int)OpCodes.PBusWrite ? Size : 0u)))
                return 0;

            //set our payload size
            //here we set the size completely based on the command type
            UInt32 payloadSize;
            //Convert the UNIT8 value to a proper char 
            char opCodeChar = Convert.ToChar((int)opCode);
            //evaluate what type of command we are parsing and adjust our interpretation
            //accordingly
            if (opCodeChar == Convert.ToChar((int)OpCodes.PBusRead))
                payloadSize = 0;
            else if (opCodeChar == Convert.ToChar((int)OpCodes.PBusWrite))
                payloadSize = Size;
            else if (opCodeChar == Convert.ToChar((int)OpCodes.PBusCrc))
                payloadSize = 0;
            else if (opCodeChar == Convert.ToChar((int)OpCodes.PBusErase))
                payloadSize = 0;
            else
                return 0;


            //fill our payload with the payload component
            //Where inputStream is a list and your payload is an array, you can use CopyTo()
            //CopyTo(Int32, Byte[], Int32, Int32) Copies a range of elements from the List
            //starting at the specified index of the list to a compatible one-dimensional
            //Array, starting at the specified index of the target Array.
            if (payloadSize > 0)
            {
                // Only a write request carries data after the header; read, CRC and erase requests
                // leave the previous payload in place, and that is an empty array if the object is
                // new.
                m_payload = new byte[payloadSize];
                // Copies exactly payloadSize bytes from index 9; the length check above ensures
                // they are present for a write.
                inputStream.CopyTo(9, m_payload, 0, (int)payloadSize);
            }
            //Set our command values
            setOpCode((OpCodes)opCode);
            // Fields are set only after a successful parse, so a return of 0 leaves the object
            // unchanged.
            setAddr(Addr);
            setSize(Size);
            //Set our commanded return value to the amount of bytes we used
            UInt32 returnValue = 9 + payloadSize;
            //return how many char we used in the buffer, the calling function
            //should properly manage its buffer from here.
            return returnValue;
        }
    }

}
