/*
 * Describes a device family: an integer ID derived from a guid string, a description, memory
 * slots, supported family ids and preset-locking flags. The maximum number of presets is the
 * largest count among the slots that match a memory type, not their sum. Families are ordered by
 * Description using string.CompareTo, which depends on the current culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Extensions;

namespace DalroVio.Entities
{

    /// <summary>
    /// Abstract class that represents a device family.
    /// </summary>
    public abstract class DeviceFamily : IDeviceFamily, IComparable
    {
        protected readonly String m_GUID;
	    /// <summary>
	    /// Recomputed from the guid string with GetOldHashCode on every read.
	    /// </summary>
	    public int ID => m_GUID.GetOldHashCode();

        public String Description { get; protected set; }


        public IReadOnlyList<Int32> SupportedFamiliesIds => m_supportedFamilies.AsReadOnly();
        protected List<Int32> m_supportedFamilies;

        public Boolean HandlesPresetLocking { get; protected set; }

        public Boolean HandlesSinglePresetLocking => (HandlesPresetLocking && m_HandlesSinglePresetLocking);
        protected Boolean m_HandlesSinglePresetLocking;


        public DeviceFamilyMemorySlot[] MemorySlots { get; protected set; }
        /// <summary>
        /// When no default slots are given, the virtual GetSlots is called here, so an override
        /// runs before the derived constructor body.
        /// </summary>
        protected DeviceFamily(String guid, DeviceFamilyMemorySlot[] defaultSlots = null)
        {
            Description = String.Empty;
            m_GUID = guid;

            MemorySlots = defaultSlots ?? GetSlots();

            m_supportedFamilies = new List<Int32>();
        }
        public virtual String OfficialProductFamily => String.Empty;

        public virtual String PresetFolder => String.Empty;

        public virtual String ManufacturerId => "";

        public virtual int OrderPosition => Int32.MaxValue - 1;

        public virtual bool HasHighDsp => false;
        /// <summary>
        /// A new list is built on each read, so changes made by a caller are not kept.
        /// </summary>
        public virtual List<PresetsActions> SupportedPresetActions => new List<PresetsActions>() { PresetsActions.QueryAll, PresetsActions.StoreNamedPreset };

        public virtual Boolean SupportPresetSlotLocking => false;

        public virtual DeviceFamilyMemorySlot[] GetSlots()
        {
            return new DeviceFamilyMemorySlot[] { };
        }

        public Int32 GetMaxNumberOfPresets()
        {
            return GetMaxNumberOfPresetsForMemoryType(null);
        }

        /// <summary>
        /// Null selects every slot; otherwise only slots of that memory type count. For example,
        /// slots with 10 and 64 presets give 64.
        /// </summary>
        public Int32 GetMaxNumberOfPresetsForMemoryType(MemoryTypeEnum? memoryType)
        {
            var numberOfPresets = 0;

            IEnumerable<IMemorySlot> memorySlots;
            if (!memoryType.HasValue)
            {
                memorySlots = new List<IMemorySlot>(MemorySlots);
            }
            else
            {
                memorySlots = MemorySlots
                    .Where(m => m.MemoryType == memoryType);
            }

            // This guard is needed because Max throws InvalidOperationException on an empty
            // sequence; with no matching slots the result stays 0.
            if (memorySlots.Count() > 0)
            {
                numberOfPresets = memorySlots
                    .Max(x => x.NumberOfPresets);
            }

            return numberOfPresets;
        }

        public int CompareTo(Object o)
        {
            var result = 0;
            // Anything that is not an IDeviceFamily, including null, compares as equal (0).
            if (o is IDeviceFamily)
            {
                result = Description.CompareTo(((IDeviceFamily)o).Description);
            }
            return result;
        }

        /// <summary>
        /// Returns only the field, while HandlesSinglePresetLocking also requires
        /// HandlesPresetLocking, so the two can differ.
        /// </summary>
        public virtual Boolean CanLockSingleSlot()
        {
            return m_HandlesSinglePresetLocking;
        }
    }
}
