/*
 * Requests a firmware CRC check for one module, carrying a size and setting the inherited
 * busy-state flag.
 */
namespace DalroVio.Audio.Common.Adau.Commands
{
    public class CRCFirmwareCommand : BaseCommand
    {
        public ushort Size { get; private set; }
        public CRCFirmwareCommand(uint moduleId, ushort size)
            : base(moduleId)
        {
            m_SetBusyState = true;
            Size = size;
        }
    }
}
