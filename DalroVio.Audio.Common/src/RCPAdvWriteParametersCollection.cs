/*
 * Write command with id 0x57 and a 32-bit address and size. Encoding appends the raw data bytes
 * after the header the base writes.
 */
using System.IO;
using DalroVio.Audio.Common.Interfaces.RCP;
using DalroVio.Extensions;

namespace DalroVio.Audio.Common
{

    public class RCPAdvWriteParametersCollection : BaseRCPAdvParametersCollection, IRCPWriteParametersCollection<uint>
    {
        #region Constants

        public const byte WRITE_ID = 0x57;

        #endregion

        #region Properties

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

        public RCPAdvWriteParametersCollection() : base(WRITE_ID)
        {
            Data = null;
        }

        /// <summary>
        /// Size comes from the data length, so a 16-byte array gives size 16.
        /// </summary>
        public RCPAdvWriteParametersCollection(uint address, byte[] data) : base(WRITE_ID, address, ((uint) data.Length))
        {
            Data = data;
        }

        /// <summary>
        /// Here size comes from the memory area, not from data, and Encode still writes every data
        /// byte.
        /// </summary>
        public RCPAdvWriteParametersCollection(MemoryAreaAdv memoryArea, byte[] data) : base(WRITE_ID, memoryArea.StartAddress, memoryArea.Size)
        {
            Data = data;
        }

        #endregion

        #region Methods

        public override void Encode(Stream stream)
        {
            base.Encode(stream);
            // Data must be set before encoding; the parameterless constructor leaves it null.
            stream.Write(Data, 0, Data.Length);
        }

        public override int GetExpectedPackageSize()
        {
            // Adds the payload length only when data is present.
            return base.GetExpectedPackageSize() + (HasData ? Data.Length : 0);
        }

        public override string ToString()
        {
            return base.ToString() + "*" +
                   ((Data != null) ? Data.ToHexString() : string.Empty);
        }

        #endregion

    }

}
