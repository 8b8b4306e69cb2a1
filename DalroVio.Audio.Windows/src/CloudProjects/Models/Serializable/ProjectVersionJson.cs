/*
 * Stored form of a project version. FileFormat is kept as an int, and ProjectVersion casts it to
 * and from ProjectVersionFileFormat.
 */
using System;

namespace DalroVio.Audio.Windows.CloudProjects.Models.Serializable
{
    public class ProjectVersionJson
    {
        public Guid ID
        {
            get; set;
        }
        public string Name
        {
            get; set;
        }
        public bool IsAutoSave
        {
            get; set;
        }
        public DateTime Creation
        {
            get; set;
        }
        public DateTime LastModifiedDateTime
        {
            get; set;
        }
        public Guid LastModifiedUserId
        {
            get; set;
        }
        /// <summary>
        /// FilePath and IsModified reach this form only from a ProjectVersion's own values. Its web
        /// constructor never sets them.
        /// </summary>
        public string FilePath
        {
            get; set;
        }
        public bool IsModified
        {
            get; set;
        }
        public int FileFormat
        {
            get; set;
        }
    }
}
