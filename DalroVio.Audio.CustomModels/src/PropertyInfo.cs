namespace DalroVio.Audio.CustomModels
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;

    /// <summary>
    /// Class for holding the custom properties of a device
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [DebuggerDisplay("Name = {Name} Value = {Value}")]
    public class PropertyInfo
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        [XmlElement(IsNullable = true)]
        public object Value { get; set; }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        [XmlIgnore]
        public int? Version { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyInfo"/> class.
        /// </summary>
        public PropertyInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyInfo"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        public PropertyInfo(PropertyInfo info)
        {
            // Copy constructor. Value is an object and is assigned by reference, so a mutable
            // value would be shared between the copies.
            this.Name = info.Name;
            this.Value = info.Value;
            // The owning model or interface normally replaces this value through UpdateVersion
            // after the copy is made.
            this.Version = info.Version;
        }

        /// <summary>
        /// Updates the version.
        /// </summary>
        /// <param name="value">The value.</param>
        internal void UpdateVersion(int? value)
        {
            // The end of the version chain. A property has no children to update.
            this.Version = value;
        }
    }
}
