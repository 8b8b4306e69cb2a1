/*
 * CRC read command with id 0x43. Decoding reads the header through the base and then a 2-byte CRC
 * right after it. Until a decode succeeds, HasValidChecksum is false and CRC reads 0. The optional
 * Layer is stored with the request and not used in decoding.
 */
using System;
using DalroVio.Extensions;

namespace DalroVio.Audio.Common
{
    public class RCPReadCRCParametersCollection : BaseRCPParametersCollection
    {
        /// <summary>
        /// Null until Decode finds two bytes after the header.
        /// </summary>
        private ushort? m_CRC;

        public bool HasValidChecksum
        {
            get { return m_CRC.HasValue; }
        }

        public ushort CRC
        {
            // A zero here may mean there is no CRC; HasValidChecksum tells the two cases apart.
            get{ return m_CRC.HasValue ? m_CRC.Value : ((ushort) 0); }            
        }

        #region Ctors

        public RCPReadCRCParametersCollection() : base(0x43)
        {
        }

        public RCPReadCRCParametersCollection(uint address, ushort size) : base(0x43, address, size)
        {
        }

        /// <summary>
        /// A CRC read of one equalizer layer's entry; the layer is kept with the request.
        /// </summary>
        public RCPReadCRCParametersCollection(uint address, ushort size, int layer) : base(0x43, address, size)
        {
            Layer = layer;
        }

        public int Layer { get; private set; }

        public RCPReadCRCParametersCollection(MemoryArea memoryArea) : base(0x43, memoryArea.AbsoluteAddress, memoryArea.Size)
        {
        }

        #endregion

        #region Methods

        public override bool Decode(byte[] buffer, int offset, int count, out int decodedCount)
        {
            if (base.Decode(buffer, offset, count, out decodedCount))
            {
                count -= decodedCount;
                offset += decodedCount;

                // With fewer than two bytes left, Decode returns false and keeps any earlier CRC,
                // while decodedCount still holds the header length.
                if (count >= 2)
                {
                    var startOffset = offset;

                    m_CRC = BitConverter.ToUInt16(buffer, offset);
                    offset += 2;

                    // If the header took 7 bytes, decodedCount ends at 9.
                    decodedCount += offset - startOffset;

                    return true;
                }
            }

            return false;
        }

        public override string ToString()
        {
            return base.ToString() + "*" +
                   (m_CRC.HasValue ? m_CRC.Value.ToHexString() : String.Empty);
        }

        #endregion

    }

}
