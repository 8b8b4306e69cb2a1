using DalroVio.Entities;
using System;

namespace IPALProtocol.Commands
{
    /// <summary>
    /// Intended as "Part of Firmware Update"
    /// Send 1 chunck of firmware to target device
    /// </summary>
    public class FirmwareDSPTransferBlockCommand : Command
    {
        /// <summary>
        /// Address in DSP memory to store the block of firmware
        /// </summary>
        public uint Address { get; private set; }

        /// <summary>
        /// Size of the block of firmware
        /// </summary>
        public uint Size { get; private set; }

        /// <summary>
        /// Firmware bytes chunk
        /// </summary>
        public byte[] Data { get; private set; }

        public override string CommandId => GetType().ToString();

        /// <summary>
        /// Data is stored by reference, without copying, and its length must equal size.
        /// </summary>
        public FirmwareDSPTransferBlockCommand(uint address, uint size, byte[] data)
        {
            this.Address = address;
            this.Size = size;
            this.Data = data;

            // The fields are assigned before this check, but the exception still leaves the caller
            // with no object.
            if (data.Length != size)
            {
                throw new ArgumentException("BAD SIZE!");
            }
        }

        /// <summary>
        /// Copies size bytes from data, starting at offset, into a new buffer owned by this
        /// command.
        /// </summary>
        public FirmwareDSPTransferBlockCommand(uint address, uint size, uint offset, byte[] data)
        {
            this.Address = address;
            this.Size = size;
            this.Data = new byte[size];

            // The range must lie within data. For example, offset 0 with size 50 needs at least 50
            // bytes.
            if (data.Length < size + offset)
            {
                throw new ArgumentException("BAD SIZE!");
            }

            for (int i = 0; i < size; ++i)
            {
                this.Data[i] = data[offset + i];
            }
        }
    }
}
