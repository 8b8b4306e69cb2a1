namespace DalroVio.Audio.CustomModels
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using DalroVio.Entities;

    /// <summary>
    /// Root entry for one custom device model. Version sets which XML sections are written:
    /// properties and interfaces from 2, memory slots from 4. A copy made with the copy constructor
    /// pushes Version down to every child object.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("UniqueId = {UniqueId} BasedOn = {BasedOn}")]
    public class CustomModelInfo
    {
        /// <summary>
        /// The current serialized version.
        /// </summary>
        public const int CURRENT_VERSION = 4;

        /// <summary>
        /// Gets or sets the name of the type.
        /// </summary>
        /// <value>
        /// The name of the type.
        /// </value>
        [XmlElement(IsNullable = false)]
        public string TypeName { get; set; }

        /// <summary>
        /// Gets or sets the sorting index.
        /// </summary>
        /// <value>
        /// The sorting index.
        /// </value>
        [XmlElement(IsNullable = true)]
        public string SortingIndex { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [XmlElement(IsNullable = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        [XmlElement(IsNullable = true)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the unique id.
        /// </summary>
        /// <value>
        /// The unique id.
        /// </value>
        [XmlElement(IsNullable = false)]
        public string UniqueId { get; set; }

        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        /// <value>
        /// The image.
        /// </value>
        [XmlElement(IsNullable = true)]
        public CustomModelImage Image { get; set; }
        
        /// <summary>
        /// Gets or sets the device family.
        /// </summary>
        /// <value>
        /// The device family.
        /// </value>
        [XmlElement(IsNullable = true)]
        public CustomModelFamily DeviceFamily { get; set; }

        /// <summary>
        /// Stored exactly as a string. No format is enforced here.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public string Resources { get; set; }

        /// <summary>
        /// Gets or sets the based on.
        /// </summary>
        /// <value>
        /// The based on.
        /// </value>
        [XmlElement(IsNullable = false)]
        public string BasedOn { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>
        /// The category.
        /// </value>
        [XmlElement(IsNullable = true)]
        public string Category { get; set; }

        /// <summary>
        /// Gets or sets the manufacturer.
        /// </summary>
        /// <value>
        /// The manufacturer.
        /// </value>
        [XmlElement(IsNullable = true)]
        public string Manufacturer { get; set; }

        /// <summary>
        /// Gets or sets the manufacturer id.
        /// </summary>
        /// <value>
        /// The manufacturer id.
        /// </value>
        [XmlElement(IsNullable = false)]
        public string ManufacturerId { get; set; }

        /// <summary>
        /// Each entry serializes as a Property element inside CustomProperties. The list is written
        /// only when ShouldSerializeCustomProperties returns true.
        /// </summary>
        [XmlArrayItem("Property")]
        [XmlArray(IsNullable = false)]
        public List<PropertyInfo> CustomProperties { get; set; }

        /// <summary>
        /// Each entry serializes as an Interface element. As with CustomProperties, the list is
        /// written only for Version 2 or higher.
        /// </summary>
        [XmlArrayItem("Interface")]
        [XmlArray(IsNullable = false)]
        public List<InterfaceInfo> CustomInterfaces { get; set; }

        /// <summary>
        /// Left out of the XML whenever IsCheckValidation is set, so the document can be produced
        /// without its own signature.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public string Signature { get; set; }

        /// <summary>
        /// A bool cannot be null, so this element is always written.
        /// </summary>
        [XmlElement(typeof(bool))]
        public bool UseCustomFirmwareFeed { get; set; }

        /// <summary>
        /// Suffix for the firmware model identifier when UseCustomFirmwareFeed is set; empty
        /// falls back to ManufacturerId.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public string CustomFirmwareId { get; set; }

        /// <summary>
        /// Never serialized. It only controls whether Signature is written.
        /// </summary>
        [XmlIgnore]
        public bool IsCheckValidation { get; set; }

        /// <summary>
        /// Unlike the children's Version, this one is serialized, and it is the value sent down by
        /// UpdateChildsVersions. CURRENT_VERSION is 4.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public int? Version { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomModelInfo"/> class.
        /// </summary>
        public CustomModelInfo()
        {
            // Empty lists rather than null, so that new models written at Version 2 or higher emit
            // empty sections.
            this.CustomProperties = new List<PropertyInfo>();
            this.CustomInterfaces = new List<InterfaceInfo>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomModelInfo"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        public CustomModelInfo(CustomModelInfo info)
        {
            // Copy constructor. Strings are assigned directly. Image, DeviceFamily, properties and
            // interfaces are each cloned, and null members in the source stay null.
            this.TypeName = info.TypeName;
            this.SortingIndex = info.SortingIndex;
            this.Name = info.Name;
            this.Description = info.Description;
            this.UniqueId = info.UniqueId;

            if (info.Image != null)
            {
                this.Image = new CustomModelImage(info.Image);
            }

            if (info.DeviceFamily != null)
            {
                this.DeviceFamily = new CustomModelFamily(info.DeviceFamily);
            }

            // The copy gets new lists built from cloned entries. A null source list leaves the
            // copy's list null.
            if (info.CustomProperties != null)
            {
                this.CustomProperties = new List<PropertyInfo>();

                foreach (PropertyInfo propertyInfo in info.CustomProperties)
                {
                    this.CustomProperties.Add(new PropertyInfo(propertyInfo));
                }
            }
            

            if (info.CustomInterfaces != null)
            {
                this.CustomInterfaces = new List<InterfaceInfo>();

                foreach (InterfaceInfo childInfo in info.CustomInterfaces)
                {
                    this.CustomInterfaces.Add(new InterfaceInfo(childInfo));
                }
            }

            this.Resources = info.Resources;
            this.BasedOn = info.BasedOn;
            this.Category = info.Category;
            this.Manufacturer = info.Manufacturer;
            this.ManufacturerId = info.ManufacturerId;
            this.Signature = info.Signature;
            this.UseCustomFirmwareFeed = info.UseCustomFirmwareFeed;
            this.CustomFirmwareId = info.CustomFirmwareId;
            // Version must be assigned before the next call, because UpdateChildsVersions reads
            // it.
            this.Version = info.Version;

            // Overwrites whatever versions the cloned children brought with them, so the whole
            // copied tree matches this model's Version.
            this.UpdateChildsVersions();
        }

        /// <summary>
        /// Gets the final unique id.
        /// </summary>
        /// <returns></returns>
        public string GetFinalUniqueId()
        {
            // For the FDI, I_SERIES and MPS_MM DSP types the id is prefixed with BasedOn. For
            // example, BasedOn "A1" and UniqueId "X" give "A1X". Any other type, or a missing
            // DeviceFamily, returns UniqueId alone.
            return this.DeviceFamily != null && (this.DeviceFamily.DspType == DspType.FDI || this.DeviceFamily.DspType == DspType.I_SERIES || this.DeviceFamily.DspType == DspType.MPS_MM)
                       ? this.BasedOn + this.UniqueId
                       : this.UniqueId;
        }

        /// <summary>
        /// Determines whether the <see cref="CustomInterfaces"/> should be serialized.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the <see cref="CustomInterfaces"/> member should be serialized; <c>false</c> otherwise.
        /// </returns>
        public bool ShouldSerializeCustomInterfaces()
        {
            // A null Version or a Version of 1 omits the interfaces section.
            return this.Version != null && this.Version >= 2;
        }

        /// <summary>
        /// Determines whether the <see cref="CustomProperties"/> member should be serialized.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the <see cref="CustomProperties"/> should be serialized; <c>false</c> otherwise.
        /// </returns>
        public bool ShouldSerializeCustomProperties()
        {
            // Uses the same threshold as interfaces, so both sections appear together from version
            // 2.
            return this.Version != null && this.Version >= 2;
        }

        /// <summary>
        /// Determines whether the <see cref="Signature"/> should be serialized. 
        /// </summary>
        /// <returns>
        /// <c>true</c> if the <see cref="Signature"/> should be serialized; <c>false</c> otherwise.
        /// </returns>
        public bool ShouldSerializeSignature()
        {
            // This depends only on IsCheckValidation and not on Version, so Signature can be
            // written at any format version.
            return !this.IsCheckValidation;
        }

        /// <summary>
        /// Updates the childs versions.
        /// </summary>
        public void UpdateChildsVersions()
        {
            // Family, image, properties and interfaces all receive the model's Version. The family
            // passes it further down to its memory slots, and each interface passes it to its
            // properties.
            if (this.CustomProperties != null)
            {
                foreach (PropertyInfo childInfo in this.CustomProperties)
                {
                    childInfo.UpdateVersion(this.Version);
                }
            }

            if (this.CustomInterfaces != null)
            {
                foreach (InterfaceInfo childInfo in this.CustomInterfaces)
                {
                    childInfo.UpdateVersion(this.Version);
                }
            }

            if (this.DeviceFamily != null)
            {
                this.DeviceFamily.UpdateVersion(this.Version);
            }

            if (this.Image != null)
            {
                this.Image.UpdateVersion(this.Version);
            }
        }
    }
}
