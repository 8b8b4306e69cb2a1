using DalroVio.Extensions;
using System;


namespace DalroVio.Audio.Common
{
    /// <summary>
    /// Represents the checksumm of a target area. This class is used as a container
    /// for the answer of a remote message asking for the CRC of a specific memory area. 
    /// </summary>
    public class RCPAdvReadCRCParametersCollection : BaseRCPAdvParametersCollection
    {
        #region Constants

        /// <summary>
        /// Rappresents the unique RCP identifier
        /// </summary>
        public const byte CRC_ID = 0x43;

        #endregion

        #region Private fields

        /// <summary>
        /// Null means no checksum has been decoded yet. The CRC property reports 0 in that case, so
        /// check HasValidChecksum first, because 0 can also be a real checksum.
        /// </summary>
        private ushort? m_CRC = null;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets whether a CRC value has been decoded
        /// </summary>
        public bool HasValidChecksum => m_CRC != null;

        /// <summary>
        /// Gets the CRC value of the specified memory area.
        /// <para>Returns 0 when no CRC value has been decoded yet (see <see cref="HasValidChecksum"/>).</para>
        /// </summary>
        public ushort CRC => m_CRC ?? 0;

        #endregion

        #region Constructors

        /// <summary>
        /// Instanciates a new RCPAdvReadCRCParametersCollection
        /// </summary>
        public RCPAdvReadCRCParametersCollection() : base(CRC_ID) { }

        /// <summary>
        /// Instanciates a new RCPAdvReadCRCParametersCollection
        /// </summary>
        /// <param name="address">Op Arg 0, the starting address</param>
        /// <param name="size">Op Arg 1, the data size</param>
        public RCPAdvReadCRCParametersCollection(uint address, ushort size)
            : base(CRC_ID, address, size)
        { }

        /// <summary>
        /// Instanciates a new RCPAdvReadCRCParametersCollection
        /// </summary>
        /// <param name="memoryArea">The memory area</param>
        /// <exception cref="ArgumentNullException">throws if the specified memory area is <see langword="null"/></exception>
        public RCPAdvReadCRCParametersCollection(MemoryAreaAdv memoryArea)
            : base(CRC_ID, memoryArea.StartAddress, memoryArea.Size)
        { }

        #endregion

        #region Overrides

        /// <summary>
        /// The base header is decoded first, and the two-byte checksum must follow right after it.
        /// </summary>
        public override bool Decode(byte[] buffer, int offset, int count, out int decodedCount)
        {
            if (base.Decode(buffer, offset, count, out decodedCount))
            {
                count -= decodedCount;
                offset += decodedCount;

                // If fewer than two bytes follow the header, this returns false and keeps any
                // previously decoded checksum.
                if (count >= sizeof(ushort))
                {
                    int startOffset = offset;

                    // BitConverter reads in the machine's byte order. On a little-endian host the
                    // bytes 0x34 0x12 give 0x1234.
                    m_CRC = BitConverter.ToUInt16(buffer, offset);

                    offset += sizeof(ushort);
                    // On success, decodedCount is the header length plus 2.
                    decodedCount += offset - startOffset;
                    return true;
                }
            }

            return false;
        }

        public override string ToString() => base.ToString() + "*" + (m_CRC?.ToHexString() ?? string.Empty);

        #endregion
    }
}
