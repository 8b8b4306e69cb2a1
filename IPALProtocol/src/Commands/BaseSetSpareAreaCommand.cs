namespace IPALProtocol.Commands
{
    using IPALProtocol.Interfaces;
    using IPALCommon.ProtocolData;

    /// <summary>
    /// Base command to set a value on the Spare Area.
    /// </summary>
    public abstract class BaseSetSpareAreaCommand : BaseSpareAreaCommand
    {
        /// <summary>
        /// Must return the bytes to write; EmptySpareAreaCommand returns exactly Size bytes.
        /// </summary>
        public abstract byte[] GetByteValue();

        protected BaseSetSpareAreaCommand(IPALParameters.SpareArea spareAreaAddress)
            : base(spareAreaAddress)
        {
        }

        /// <summary>
        /// Raw form for regions without a named slot; the caller is responsible for choosing a
        /// valid address and size.
        /// </summary>
        protected BaseSetSpareAreaCommand(short spareAreaAddress, short size)
            : base(spareAreaAddress, size)
        {
        }
    }
}
