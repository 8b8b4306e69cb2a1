namespace DalroVio.Audio.CustomModels
{
    using System;

    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;

    /// <summary>
    /// Class for holding the interface properties of a device
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [DebuggerDisplay("IdKey = {IdKey} PropertiesCount = {Properties.Count}")]
    public class InterfaceInfo
    {
        /// <summary>
        /// Gets or sets the id key.
        /// </summary>
        /// <value>
        /// The id key.
        /// </value>
        [XmlAttribute]
        public string IdKey { get; set; }

        /// <summary>
        /// Gets or sets the properties.
        /// </summary>
        /// <value>
        /// The properties.
        /// </value>
        [XmlElement("Property", IsNullable = true)]
        public List<PropertyInfo> Properties { get; set; }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        [XmlIgnore]
        public int? Version { get; private set; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="InterfaceInfo"/> class.
        /// </summary>
        public InterfaceInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InterfaceInfo"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        public InterfaceInfo(InterfaceInfo info)
        {
            // Copy constructor. Each property gets its own new PropertyInfo, so a copied interface
            // does not share property objects with the source.
            this.IdKey = info.IdKey;

            // No default constructor creates this list, so Properties may be null, and a null
            // source list stays null here.
            if (info.Properties != null)
            {
                this.Properties = new List<PropertyInfo>();

                foreach (PropertyInfo propertyInfo in info.Properties)
                {
                    this.Properties.Add(new PropertyInfo(propertyInfo));
                }
            }

            // Copied for completeness only. The owning model normally overwrites it through
            // UpdateVersion.
            this.Version = info.Version;
        }

        /// <summary>
        /// Updates the version.
        /// </summary>
        /// <param name="value">The value.</param>
        internal void UpdateVersion(int? value)
        {
            // Assign first so that the properties receive the new value and not the old one.
            this.Version = value;
            this.UpdateChildsVersions();
        }

        /// <summary>
        /// Updates the childs versions.
        /// </summary>
        public void UpdateChildsVersions()
        {
            // Passes this interface's version down to every property so that versions stay
            // consistent below the model.
            if (this.Properties != null)
            {
                foreach (PropertyInfo childInfo in this.Properties)
                {
                    childInfo.UpdateVersion(this.Version);
                }
            }
        }
    }
}
