using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Command to write data to the device
    /// </summary>
    public class WriteDeviceData : Command
    {
        private readonly int m_Address;
        private readonly byte[] m_Data;

        /// <summary>
        /// Constructor of the class
        /// </summary>
        /// <param name="address">Start address</param>
        /// <param name="data">Data to write</param>
        public WriteDeviceData(int address, byte[] data)
        {
            // The array reference is stored as given, not copied. Changing the caller's array
            // after construction changes what Data returns.
            m_Address = address;
            m_Data = data;
        }

        /// <summary>
        /// Give the data that should be written
        /// </summary>
        public byte[] Data
        {
            get { return m_Data; }
        }

        /// <summary>
        /// Start address
        /// </summary>
        public int Address
        {
            get { return m_Address; }
        }

        /// <inheritdoc />
        public override string CommandId
        {
            // The id uses the start address and the byte count, but not the contents. Two writes
            // of the same length to the same address share an id. A null data array throws here.
            get { return base.CommandId + m_Address + ":" + m_Data.Length; }
        }
    }
}
