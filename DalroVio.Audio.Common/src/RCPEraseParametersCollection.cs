/*
 * Erase command with id 0x45 that carries no payload; its constructors only pass an address and
 * length, or a memory area's absolute address and size, to the base.
 */
namespace DalroVio.Audio.Common
{

    public class RCPEraseParametersCollection : BaseRCPParametersCollection
    {

        #region Ctors

        public RCPEraseParametersCollection() : base(0x45)
        {
        }

        public RCPEraseParametersCollection(uint address, ushort length) : base(0x45, address, length)
        {
        }

        public RCPEraseParametersCollection(MemoryArea memoryArea) : base(0x45, memoryArea.AbsoluteAddress, memoryArea.Size)
        {
        }

        #endregion

    }

}
