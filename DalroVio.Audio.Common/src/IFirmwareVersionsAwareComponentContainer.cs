using DalroVio.Entities;
using DalroVio.Entities.Firmware;

namespace DalroVio.Audio.Common
{
    /// <summary>
    /// A component container that knows the firmware version of its device; its components find it
    /// as their nearest parent of this kind.
    /// </summary>
    public interface IFirmwareVersionsAwareComponentContainer : IComponentContainer
    {
        FirmwareVersion FirmwareVersion { get; }
    }
}
