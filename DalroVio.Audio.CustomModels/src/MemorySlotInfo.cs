namespace DalroVio.Audio.CustomModels
{
    using DalroVio.Entities;

    using System;

    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;

    /// <summary>
    /// Class for holding the memory slot properties of a device
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [DebuggerDisplay("MemoryType = {MemoryType} PresetSlots = {PresetSlots}")]
    public class MemorySlotInfo
    {
        /// <summary>
        /// Gets or sets the type of the memory.
        /// </summary>
        /// <value>
        /// The type of the memory.
        /// </value>
        [XmlAttribute]
        public MemoryTypeEnum MemoryType { get; set; }

        /// <summary>
        /// Gets or sets the preset slots.
        /// </summary>
        /// <value>
        /// The preset slots.
        /// </value>
        [XmlAttribute]
        public int PresetSlots { get; set; }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        [XmlIgnore]
        public int? Version { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MemorySlotInfo"/> class.
        /// </summary>
        public MemorySlotInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MemorySlotInfo"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        public MemorySlotInfo(MemorySlotInfo info)
        {
            // Copy constructor. Every field is a value type, so plain assignment gives an
            // independent copy.
            this.MemoryType = info.MemoryType;
            this.PresetSlots = info.PresetSlots;
            // Version has no effect on how this class serializes. It is held so that the whole
            // tree records the same format version.
            this.Version = info.Version;
        }

        /// <summary>
        /// Updates the version.
        /// </summary>
        /// <param name="value">The value.</param>
        internal void UpdateVersion(int? value)
        {
            // Called by CustomModelFamily.UpdateChildsVersions. This class has no children, so the
            // value stops here.
            this.Version = value;
        }
    }
}
