/*
 * Carries a firmware CRC value reported for one module, set once at construction.
 */
namespace DalroVio.Audio.Common.Adau.Operations
{
    public class CRCFirmwareOperation : BaseOperation
    {
        public ushort FwCRC { get; private set; }
        public CRCFirmwareOperation(uint id, ushort fwrc)
            : base(id)
        {
            FwCRC = fwrc;
        }
    }
}
