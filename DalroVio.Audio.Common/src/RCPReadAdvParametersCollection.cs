using System;

using DalroVio.Audio.Common.Interfaces.RCP;
using DalroVio.Extensions;

namespace DalroVio.Audio.Common {
    /// <summary>
    /// Rcp client read advanced message containing the read command ID, hardware device (amplifier/source/crossover) memory
    /// address and size.
    /// </summary>
    public class RCPReadAdvParametersCollection : BaseRCPAdvParametersCollection, IRCPReadParametersCollection<uint> {
        /// <summary>
        /// Command ID handed to the base class by every constructor below, so all instances of this
        /// type carry the same read command.
        /// </summary>
        public const byte READ_ID = 82;

        /// <summary>
        /// Gets the data read from the amplifier/source/crossover memory.
        /// </summary>
        public Byte[] Data { get; private set; }

        /// <summary>
        /// Gets whether this parameters collection has read data or not.
        /// </summary>
        public Boolean HasData {
            // Data stays null until Decode has copied a complete payload. A Decode that returns
            // false leaves it as it was.
            get { return Data != null; }
        }

        /// <summary>
        /// Class constructor.
        /// </summary>
        public RCPReadAdvParametersCollection() : base(READ_ID) { }

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="address">Requested memory start address.</param>
        /// <param name="size">Requested memory size.</param>
        public RCPReadAdvParametersCollection(UInt32 address, UInt32 size) : base(READ_ID, address, size) { }

        /// <summary>
        /// Class constructor.
        /// </summary>
        ///
        /// <param name="memoryArea">Requested memory area location.</param>
        public RCPReadAdvParametersCollection(MemoryAreaAdv memoryArea) : base(READ_ID, memoryArea.AbsoluteAddress, memoryArea.Size) { }

        /// <summary>
        /// Decode advanced read RCP command from the provided buffer to this class.
        /// </summary>
        /// <param name="buffer">Buffer from which will be read the command.</param>
        /// <param name="offset">Start reading index.</param>
        /// <param name="count">Buffer reading count.</param>
        /// <param name="decodedCount">Decoded amount of bytes.</param>
        /// <returns>True if the command have been decoded, false otherwise.</returns>
        public override bool Decode(byte[] buffer, int offset, int count, out Int32 decodedCount) {
            if (!base.Decode(buffer, offset, count, out decodedCount)) {
                return false;
            }
            count -= decodedCount;
            offset += decodedCount;

            // The payload needs at least Size bytes after the header. With Size 16 and only 10
            // bytes left, this returns false and decodedCount covers the header alone.
            if (count >= Size) {
                Int32 baseOffset = offset;

                Data = new byte[Size];
                Buffer.BlockCopy(buffer, offset, Data, 0, (int)Size);
                offset += (int)Size;

                // Adds the payload length to the header count. For example, an 8-byte header and
                // Size 16 give 24.
                decodedCount += offset - baseOffset;
                return true;
            }

            return false;
        }

        public override int GetExpectedPackageSize() {
            // Before a reply has been decoded, the requested Size is used; afterwards, the length
            // of the payload actually received.
            return base.GetExpectedPackageSize() + (int)(HasData ? (uint)Data.Length : Size);
        }

        public override String ToString() {
            return base.ToString() + "*" + ((Data != null) ? Data.ToHexString() : string.Empty);

        }
    }
}
