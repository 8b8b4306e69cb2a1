using DalroVio.Extensions;
using System;
using DalroVio.Audio.Common.Interfaces.RCP;


namespace DalroVio.Audio.Common
{
    /// <summary>
    /// Represents an adv parameters collection header that contains the byte array which mas red from an instrument.
    /// <para>This class is used as a container for the answer of a remote message asking for a specific memory area. </para>
    /// </summary>
    public class RCPAdvReadParametersCollection : BaseRCPAdvParametersCollection, IRCPReadParametersCollection<uint>
    {
        #region Constants

        /// <summary>
        /// Rappresents the unique RCP identifier
        /// </summary>
        public const byte READ_ID = 0x52;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the internal memory array.
        /// </summary>
        public byte[] Data { get; private set; }

        /// <summary>
        /// Gets whether the <see cref="Data"/> is not <see langword="null"/>.
        /// <para>Returns <see langword="false"/> otherwise.</para>
        /// </summary>
        public bool HasData => Data != null;

        #endregion

        #region Constructors

        /// <summary>
        /// Instanciates a new RCPAdvReadParametersCollection
        /// </summary>
        public RCPAdvReadParametersCollection() : base(READ_ID) { }

        /// <summary>
        /// Instanciates a new RCPAdvReadParametersCollection
        /// </summary>
        /// <param name="address">Op Arg 0, the starting address</param>
        /// <param name="size">Op Arg 1, the data size</param>
        public RCPAdvReadParametersCollection(uint address, uint size)
            : base(READ_ID, address, size)
        { }

        /// <summary>
        /// Instanciates a new RCPAdvReadParametersCollection
        /// </summary>
        /// <param name="memoryArea">The memory area</param>
        /// <exception cref="ArgumentNullException">throws if the specified memory area is <see langword="null"/></exception>
        public RCPAdvReadParametersCollection(MemoryAreaAdv memoryArea)
            : base(READ_ID, memoryArea.StartAddress, memoryArea.Size)
        { }

        #endregion

        #region Overrides


        /// <inheritdoc />
        public override bool Decode(byte[] buffer, int offset, int count, out int decodedCount)
        {
            #region Check for unmatched serialized informations

            // A count that runs past the end of the buffer is rejected before anything is read.
            if (buffer.Length < offset + count)
            {
                decodedCount = 0;
                return false;
            }

            #endregion

            #region Decode the starting addres

            if (!base.Decode(buffer, offset, count, out decodedCount))
                return false;
            count -= decodedCount;
            offset += decodedCount;

            #endregion

            #region Decode the internal buffer

            // The payload must hold at least Size bytes after the header. With fewer, this returns
            // false and Data keeps its previous value.
            if (count >= Size)
            {
                int startOffset = offset;

                // A new array is allocated, so Data never shares memory with the caller's buffer.
                Data = new byte[Size];
                Buffer.BlockCopy(buffer, offset, Data, 0, (int)Size);
                offset += (int)Size;

                // decodedCount covers the header plus the payload. For example, a 9-byte header
                // with Size 16 gives 25.
                decodedCount += offset - startOffset;
                return true;
            }

            #endregion

            return false;
        }

        /// <inheritdoc />
        public override int GetExpectedPackageSize() => base.GetExpectedPackageSize() + (int)(HasData ? (uint)Data.Length : Size);

        /// <inheritdoc />
        public override string ToString() => base.ToString() + "*" + (Data?.ToHexString() ?? string.Empty);

        #endregion
    }
}
