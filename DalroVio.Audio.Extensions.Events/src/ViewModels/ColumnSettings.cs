/*
 * Holds per-column display settings (header, visibility, position) in shapes XmlSerializer can
 * read and write, with a list wrapper for many columns.
 */
namespace DalroVio.Audio.Extensions.Events.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    
    [Serializable]
    [XmlRoot("ColumnSettings", IsNullable = false)]
    public class ColumnSettings
    {
        [XmlAttribute]
        public string Header { get; set; }
        
        [XmlAttribute]
        public bool Visible { get; set; }
        
        [XmlAttribute]
        public int VisiblePosition { get; set; }
        
        public ColumnSettings()
        {
            // Header starts empty rather than null, so an unset header is never null.
            Header = string.Empty;
        }
    }
    
    [Serializable]
    [XmlRoot("ColumnSettingsList", IsNullable = false)]
    public class ColumnSettingsList
    {
        /// <summary>
        /// Each column is written as a direct child element named ColumnSettings, with no wrapping
        /// Columns element.
        /// </summary>
        [XmlElement("ColumnSettings")]
        public List<ColumnSettings> Columns { get; set; }
        
        public ColumnSettingsList()
        {
            // Starting with an empty list lets callers add columns without a null check.
            Columns = new List<ColumnSettings>();
        }
    }
}
