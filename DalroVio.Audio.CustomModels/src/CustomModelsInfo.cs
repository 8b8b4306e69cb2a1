namespace DalroVio.Audio.CustomModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;

    /// <summary>
    /// Root element "Models". Each entry is written as a Model element directly under the root,
    /// with no wrapper element.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [DebuggerDisplay("Count = {Models.Count}")]
    [XmlRoot("Models", IsNullable = false)]
    public class CustomModelsInfo
    {
        /// <summary>
        /// Never serialized. It records where the collection is kept and is set by the code that
        /// loads or saves it.
        /// </summary>
        private string m_FilePath;

        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        /// <value>
        /// The file path.
        /// </value>
        [XmlIgnore]
        public string FilePath
        {
            get
            {
                return this.m_FilePath;
            }

            set
            {
                this.m_FilePath = value;
            }
        }

        /// <summary>
        /// The backing list has no initializer, so Models stays null until it is set or until
        /// deserialization fills it.
        /// </summary>
        private List<CustomModelInfo> m_Models;

        /// <summary>
        /// Gets or sets the custom models.
        /// </summary>
        /// <value>
        /// The custom models.
        /// </value>
        [XmlElement("Model")]
        public List<CustomModelInfo> Models
        {
            get
            {
                return m_Models;
            }

            set
            {
                this.m_Models = value;
            }
        }
    }
}
