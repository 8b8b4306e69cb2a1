namespace DalroVio.Audio.CustomModels
{
    using DalroVio.Entities;

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;

    /// <summary>
    /// Class for holding the different properties of a device family
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [DebuggerDisplay("DspType = {DspType} GUID = {GUID}")]
    public class CustomModelFamily
    {
        /// <summary>
        /// Gets or sets the GUID.
        /// </summary>
        /// <value>
        /// The GUID.
        /// </value>
        [XmlAttribute]
        public string GUID { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        [XmlAttribute]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the DSP type.
        /// </summary>
        /// <value>
        /// The DSP type.
        /// </value>
        [XmlAttribute]
        public DspType DspType { get; set; }

        /// <summary>
        /// Gets or sets the memory slots.
        /// </summary>
        /// <value>
        /// The memory slots.
        /// </value>
        [XmlArray(IsNullable = false)]
        [XmlArrayItem("MemorySlot")]
        public List<MemorySlotInfo> MemorySlots { get; set; }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        [XmlIgnore]
        public int? Version { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomModelFamily"/> class.
        /// </summary>
        public CustomModelFamily()
        {
            // Starts with an empty list, so a newly built family serializes an empty MemorySlots
            // element (once Version is 4 or more) rather than omitting it.
            this.MemorySlots = new List<MemorySlotInfo>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomModelFamily"/> class.
        /// </summary>
        /// <param name="family">The family.</param>
        public CustomModelFamily(CustomModelFamily family)
        {
            // Copy constructor. The strings and the enum are assigned directly, and each memory
            // slot is cloned, so editing the copy's slots leaves the source untouched.
            this.GUID = family.GUID;
            this.Description = family.Description;
            this.DspType = family.DspType;

            // A null list in the source stays null in the copy, because this constructor does not
            // create the empty list the default constructor does.
            if (family.MemorySlots != null)
            {
                this.MemorySlots = new List<MemorySlotInfo>();

                foreach (MemorySlotInfo memorySlotInfo in family.MemorySlots)
                {
                    this.MemorySlots.Add(new MemorySlotInfo(memorySlotInfo));
                }
            }

            // Version is copied as it is. The owning CustomModelInfo sends its own version down
            // afterwards through UpdateChildsVersions.
            this.Version = family.Version;
        }

        /// <summary>
        /// Updates the version.
        /// </summary>
        /// <param name="value">The value.</param>
        internal void UpdateVersion(int? value)
        {
            // The version must be set before the children are updated, because
            // UpdateChildsVersions passes this.Version to each slot.
            this.Version = value;
            this.UpdateChildsVersions();
        }

        /// <summary>
        /// Determines whether the <see cref="CustomModelFamily.MemorySlots"/> member should be serialized
        /// </summary>
        /// <returns>
        /// <c>true</c> if the <see cref="CustomModelFamily.MemorySlots"/> should be serialized; <c>false</c> otherwise.
        /// </returns>
        public bool ShouldSerializeMemorySlots()
        {
            // MemorySlots are written only for format 4 or higher. A null Version (never set)
            // leaves them out, and so does any version from 1 to 3.
            return this.Version != null && this.Version >= 4;
        }

        /// <summary>
        /// Updates the childs versions.
        /// </summary>
        public void UpdateChildsVersions()
        {
            // Gives each slot the family's version so that the whole tree carries one value. A
            // null list is skipped.
            if (this.MemorySlots != null)
            {
                foreach (MemorySlotInfo memorySlotInfo in this.MemorySlots)
                {
                    memorySlotInfo.UpdateVersion(this.Version);
                }
            }
        }
    }
}
