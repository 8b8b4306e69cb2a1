namespace DalroVio.Audio.CustomModels
{
    using System;

    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;

    /// <summary>
    /// Class for holding the image properties for a device
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [DebuggerDisplay("Source = {Source}")]
    public class CustomModelImage
    {
        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        [XmlAttribute]
        public string Width { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        [XmlAttribute]
        public string Height { get; set; }

        /// <summary>
        /// Gets or sets the is rackable.
        /// </summary>
        /// <value>
        /// The is rackable.
        /// </value>
        [XmlAttribute]
        public string IsRackable { get; set; }

        /// <summary>
        /// Gets or sets the rack slots.
        /// </summary>
        /// <value>
        /// The rack slots.
        /// </value>
        [XmlAttribute]
        public string RackSlots { get; set; }

        /// <summary>
        /// Gets or sets the stretch.
        /// </summary>
        /// <value>
        /// The stretch.
        /// </value>
        [XmlAttribute]
        public string Stretch { get; set; }

        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        [XmlText]
        public string Source { get; set; }
        
        /// <summary>
        /// Gets the version.
        /// </summary>
        [XmlIgnore]
        public int? Version { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomModelImage"/> class.
        /// </summary>
        public CustomModelImage()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomModelImage"/> class.
        /// </summary>
        /// <param name="image">The image.</param>
        public CustomModelImage(CustomModelImage image)
        {
            // Copy constructor. Every field is a string or an int?, so plain assignment gives an
            // independent copy.
            this.Width = image.Width;
            this.Height = image.Height;
            this.IsRackable = image.IsRackable;
            this.RackSlots = image.RackSlots;
            this.Stretch = image.Stretch;
            this.Source = image.Source;
            // Version is copied here. When the image belongs to a copied model, the model's
            // UpdateChildsVersions replaces this value.
            this.Version = image.Version;
        }

        /// <summary>
        /// Updates the version.
        /// </summary>
        /// <param name="value">The value.</param>
        internal void UpdateVersion(int? value)
        {
            // Image serialization does not depend on Version. The value is kept only so that it
            // matches the owning model.
            this.Version = value;
        }
    }
}
