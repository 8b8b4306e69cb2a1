using DalroVio.Entities.Firmware;

namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Capability of an entity model: raw AES67 patching on its Dante inputs, from the firmware after
    /// <see cref="MinFwVersionForAes67RawPatchingOverDante"/> (<see cref="FirmwareVersion.Empty"/>: any firmware).
    /// </summary>
    public interface ISupportAes67RawPatchingOverDante
    {
        FirmwareVersion MinFwVersionForAes67RawPatchingOverDante { get; }
    }
}
