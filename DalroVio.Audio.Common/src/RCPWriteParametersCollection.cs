/*
 * Write command with id 0x57 and a 16-bit size. Encoding writes the base header and then every
 * data byte.
 */
using System.IO;
using DalroVio.Audio.Common.Interfaces.RCP;
using DalroVio.Extensions;

namespace DalroVio.Audio.Common
{

    public class RCPWriteParametersCollection : BaseRCPParametersCollection, IRCPWriteParametersCollection<ushort>
    {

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

        public RCPWriteParametersCollection() : base(0x57)
        {
            Data = null;
        }

        /// <summary>
        /// The length is cast to ushort, so it wraps modulo 65536: a 70000-byte array gives size
        /// 4464.
        /// </summary>
        public RCPWriteParametersCollection(uint address, byte[] data) : base(0x57, address, ((ushort) data.Length))
        {
            Data = data;
        }

        /// <summary>
        /// Size comes from the memory area, not from data.
        /// </summary>
        public RCPWriteParametersCollection(MemoryArea memoryArea, byte[] data) : base(0x57, memoryArea.AbsoluteAddress, memoryArea.Size)
        {
            Data = data;
        }

        #endregion

        #region Methods

        public override void Encode(Stream stream)
        {
            base.Encode(stream);
            // Data must be set first; the parameterless constructor leaves it null.
            stream.Write(Data, 0, Data.Length);
        }

        public override string ToString()
        {
            return base.ToString() + "*" +
                   ((Data != null) ? Data.ToHexString() : string.Empty);
        }

        #endregion

    }

}
