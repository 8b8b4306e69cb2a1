using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// Response side of a bus command: the direction of the payload is reversed compared with a
    /// request, so reads carry data and writes do not.
    /// </summary>
    public class PBusCmdResp : PBusCmd
    {
        /// <summary>
        /// Empty, non-null payload by default, as in the request class.
        /// </summary>
        public PBusCmdResp()
        {
            m_payload = new byte[0];
        }
        public PBusCmdResp(ref PBusCmdResp other)//creates this class with a copy values  and payload
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            // Shares the other response's payload array in the same way as the request copy
            // constructors.
            m_payload = other.payload();
        }

        //The PBusCmd base class malloc's space for the payload.
        //We will ovverride that functionality here.
        //Fill this class with raw stream, this does not use payload. 
        public UInt32 inByteStream(List<byte> inputStream)
        {
            //if there is not enough bytes for minumum command the exit
            if (inputStream.Count() < 9)
                return 0;

            //get the payload for each component of the command
            byte opCode = inputStream[0];
            // Same 9-byte header as a request: opcode, 4-byte address, 4-byte size.
            UInt32 Addr;
            UInt32 Size;
            byte[] bufAddr = new byte[4];
            inputStream.CopyTo(1, bufAddr, 0, 4);
            Addr = BitConverter.ToUInt32(bufAddr, 0);
            byte[] bufSize = new byte[4];
            inputStream.CopyTo(5, bufSize, 0, 4);
            Size = BitConverter.ToUInt32(bufSize, 0);

            //set our payload size
            //here we set the size completely based on the command type
            UInt32 payloadSize;
            //Convert the UNIT8 value to a proper char 
            char opCodeChar = Convert.ToChar((int)opCode);
            //evaluate what type of command we are parsing and adjust our interpretation
            //accordingly
            if (opCodeChar == Convert.ToChar((int)OpCodes.PBusRead))
            {
                // Only a read response carries Size bytes of data, so only this length check
                // uses Size.
                if (inputStream.Count() < (9 + Size))
                    return 0;
                // Example: a read of 6 bytes needs at least 15 bytes in the stream, and the method
                // returns 15.
                payloadSize = Size;
            }
            else if (opCodeChar == Convert.ToChar((int)OpCodes.PBusWrite))
                payloadSize = 0;
            else if (opCodeChar == Convert.ToChar((int)OpCodes.PBusCrc))
            {
                if (inputStream.Count() < (9 + 2))
                    return 0;
                payloadSize = 2;
            }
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
                // A CRC response always takes 2 payload bytes, whatever its Size field says.
                m_payload = new byte[payloadSize];
                // The CRC branch checks the stream length first, so fewer than 11 bytes
                // returns 0 before reaching CopyTo.
                inputStream.CopyTo(9, m_payload, 0, (int)payloadSize);
            }
            //Set our command values
            setOpCode((OpCodes)opCode);
            setAddr(Addr);
            setSize(Size);
            //Set our commanded return value to the amount of bytes we used
            UInt32 returnValue = 9 + payloadSize;
            //return how many bytes we used in the buffer, the calling function
            //should properly manage its buffer from here.
            return returnValue;

        }
    }
}
