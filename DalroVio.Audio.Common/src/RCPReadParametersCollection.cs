/*
 * Read command with id 0x52. Its response carries Size bytes of payload after the header, and a
 * successful decode stores them in Data for the RCPParamsExtensions getters.
 */
using System;
using DalroVio.Audio.Common.Interfaces.RCP;
using DalroVio.Extensions;

namespace DalroVio.Audio.Common
{
    public class RCPReadParametersCollection : BaseRCPParametersCollection, IRCPReadParametersCollection<ushort>
    {
        #region Properties

        /// <summary>
        /// Null until a decode succeeds.
        /// </summary>
        public byte[] Data
        {
            get;
            private set;
        }

        public bool HasData
        {
            get { return Data != null; }
        }

        #endregion

        #region Ctors

        public RCPReadParametersCollection() : base(0x52)
        {
        }

        public RCPReadParametersCollection(uint address, ushort size) : base(0x52, address, size)
        {
        }

        public RCPReadParametersCollection(MemoryArea memoryArea) : base(0x52, memoryArea.AbsoluteAddress, memoryArea.Size)
        {
        }
        
        #endregion

        #region Methods

        /// <summary>
        /// The header must decode first, and the payload is checked only for length.
        /// A failed header decode returns false without reading a payload.
        /// </summary>
        public override bool Decode(byte[] buffer, int offset, int count, out int decodedCount)
        {
            if (!base.Decode(buffer, offset, count, out decodedCount))
            {
                return false;
            }

            count -= decodedCount;
            offset += decodedCount;

            // Bytes beyond Size are left alone: with Size 4 and 10 bytes after the header, 4 are
            // copied and decodedCount grows by 4.
            if (count >= Size)
            {
                var startOffset = offset;
                // Each successful decode gives a new array.
                Data = new byte[Size];
                
                Buffer.BlockCopy(buffer, offset, Data, 0, Size);
                offset += Size;

                decodedCount += offset - startOffset;

                return true;
            }

            // A short payload returns false; Data keeps any earlier value and decodedCount covers
            // only the header.
            return false;
        }
        
        public override string ToString()
        {
            return base.ToString() + "*" +
                   ((Data != null) ? Data.ToHexString() : String.Empty);
        }

        #endregion

    }

}
