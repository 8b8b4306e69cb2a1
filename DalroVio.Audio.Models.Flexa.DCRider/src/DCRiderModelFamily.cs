/*
 * Describes the DC Rider device family, with its family identifier, its display description and
 * the two preset memory slots it offers.
 */
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;

namespace DalroVio.Audio.Models.Flexa.DCRider;
public class DCRiderModelFamily : DeviceFamily, ISupportPresetManager
{
    public override string OfficialProductFamily => "DCRIDER";

    /// <summary>
    /// The base receives a fixed GUID string as the family identity, plus null.
    /// </summary>
    public DCRiderModelFamily() : base("{4D995BB5-D81E-4217-B265-247D0444D674}", null)
    {
        Description = "DC Rider";
    }

    /// <summary>
    /// Builds a new array on every call: a read-only external list slot and a read-write storage
    /// slot, each with NumberOfPresets set to 0.
    /// </summary>
    public override DeviceFamilyMemorySlot[] GetSlots()
    {
        return new[]
        {
            new DeviceFamilyMemorySlot
            {
                Description = "ListFile",
                MemoryAccess = MemoryAccessEnum.ReadOnly,
                MemoryType = MemoryTypeEnum.ExternalList,
                NumberOfPresets = 0
            },
            new DeviceFamilyMemorySlot
            {
                Description = "STORAGE",
                MemoryAccess = MemoryAccessEnum.ReadWrite,
                MemoryType = MemoryTypeEnum.Storage,
                NumberOfPresets = 0
            }
        };
    }
}
