using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace DalroVio.ArmoniaProMan.Common.Model
{
    /// <summary>
    /// Define the picture that will be showed by Armonia Pro when this model is chosen
    /// </summary>
    [Serializable, DebuggerStepThrough, DesignerCategory("code")]
    public class ModelImage
    {
        /// <summary>
        /// The width of the image
        /// </summary>
        [XmlAttribute] public string Width { get; set; }

        /// <summary>
        /// The height of the image
        /// </summary>
        [XmlAttribute] public string Height { get; set; }

        /// <summary>
        /// Unused
        /// </summary>
        [XmlAttribute] public string IsRackable { get; set; }

        /// <summary>
        /// Unused
        /// </summary>
        [XmlAttribute] public string RackSlots { get; set; }

        /// <summary>
        /// Unused
        /// </summary>
        [XmlAttribute] public string Stretch { get; set; }

        /// <summary>
        /// Name of the image file
        /// </summary>
        [XmlText] public string Source { get; set; }
    }
}
