/*
 * Describes a device family: identity through manufacturer id, numeric ID and description, sort
 * order via IComparable and OrderPosition, memory slots and preset limits, optionally per memory
 * type, preset locking and slot-locking support, supported preset actions, preset folder, and
 * whether it has high DSP.
 */
using System;
using System.Collections.Generic;

namespace DalroVio.Entities {

  public interface IDeviceFamily: IComparable {
    public DeviceFamilyMemorySlot[] MemorySlots { get; }
    string ManufacturerId { get; }
    int ID { get; }
    string Description { get; }
    IReadOnlyList<int> SupportedFamiliesIds { get; }
    int OrderPosition { get; }
    bool HandlesPresetLocking { get; }
    bool HandlesSinglePresetLocking { get; }

    string OfficialProductFamily { get; }
    string PresetFolder { get; }
    bool HasHighDsp { get; }
    List<PresetsActions> SupportedPresetActions { get; }
	 bool SupportPresetSlotLocking { get; }

    bool CanLockSingleSlot();
    int GetMaxNumberOfPresets();
    int GetMaxNumberOfPresetsForMemoryType(MemoryTypeEnum? memoryType);
  }
}
