/*
 * One saved version of a cloud project. It is filled either from the web service model or from
 * ProjectVersionJson, and converted back to ProjectVersionJson for storage. FilePath and
 * IsModified are set only by Load or by direct assignment, never by the web constructor.
 */
using DalroVio.WebSDK.CloudProjects.Enums;
using DalroVio.WebSDK.CloudProjects.Models;
using DalroVio.Audio.Windows.CloudProjects.Models.Serializable;
using System;

namespace DalroVio.Audio.Windows.CloudProjects.Models
{
    public class ProjectVersion
    {
        public DateTime Creation { get; set; }
        public ProjectVersionFileFormat FileFormat { get; set; }
        public string FilePath { get; set; }
        public Guid ID { get; set; }
        public bool IsAutoSave { get; set; }
        public bool IsModified { get; set; }
        public DateTime LastModifiedDateTime { get; set; }
        public Guid LastModifiedUserId { get; set; }
        public string Name { get; set; }


        public ProjectVersion()
        {

        }
        /// <summary>
        /// Maps the web model's LastModifiedUser and LastModifiedTime into LastModifiedUserId and
        /// LastModifiedDateTime.
        /// </summary>
        public ProjectVersion(global::DalroVio.WebSDK.CloudProjects.Models.ProjectVersion version)
        {
            ID = version.Id;
            Name = version.Name;
            IsAutoSave = version.IsAutoSave;
            Creation = version.Creation;
            LastModifiedUserId = version.LastModifiedUser;
            LastModifiedDateTime = version.LastModifiedTime;
            FileFormat = version.VersionFileFormat;
        }

        /// <summary>
        /// FileFormat is stored as an int and cast back here. An int with no matching member still
        /// casts, giving an enum value with no name.
        /// </summary>
        public void Load(ProjectVersionJson version)
        {
            ID = version.ID;
            Name = version.Name;
            IsAutoSave = version.IsAutoSave;
            Creation = version.Creation;
            LastModifiedDateTime = version.LastModifiedDateTime;
            LastModifiedUserId = version.LastModifiedUserId;
            FilePath = version.FilePath;
            IsModified = version.IsModified;
            FileFormat = (ProjectVersionFileFormat)version.FileFormat;
        }

        /// <summary>
        /// Mirrors Load, so every field survives a save-and-load round trip.
        /// </summary>
        public ProjectVersionJson ToSerializableObject()
        {
            return new ProjectVersionJson()
            {
                ID = ID,
                Name = Name,
                IsAutoSave = IsAutoSave,
                Creation = Creation,
                LastModifiedDateTime = LastModifiedDateTime,
                LastModifiedUserId = LastModifiedUserId,
                FilePath = FilePath,
                IsModified = IsModified,
                FileFormat = (int)FileFormat
            };
        }
    }
}
