namespace IPALProtocol.Commands
{
    using System;
    using IPALCommon.ProtocolData;
    using DalroVio.Entities;

    /// <summary>
    /// Base Command to get/set information (infos) on the device.
    /// </summary>
    public abstract class BaseSpareAreaCommand : Command
    {
        /// <summary>
        /// Specific Address in the Spare Area.
        /// </summary>
        public Int16 Address { get; private set; }

        /// <summary>
        /// Specific Size for the information messsage in the SpareArea.
        /// </summary>
        public Int16 Size { get; private set; }

        /// <summary>
        /// Address and Size are part of the id, so commands of the same type that target different
        /// regions stay distinct.
        /// </summary>
        public override string CommandId => base.CommandId + "|" + Address + "|" + Size;

        /// <summary>
        /// A named slot takes its numeric value as the address and looks up its size in
        /// IPALSpareAreaSizes.
        /// </summary>
        protected BaseSpareAreaCommand(IPALParameters.SpareArea spareAreaAddress)
            : this((Int16)spareAreaAddress, IPALSpareAreaSizes.GetSize(spareAreaAddress))
        {}

        protected BaseSpareAreaCommand(Int16 spareAreaAddress, Int16 size)
        {
            this.Address = spareAreaAddress;
            this.Size = size;
        }
    }
}
