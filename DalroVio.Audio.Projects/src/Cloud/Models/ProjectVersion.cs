/*
 * Holds the data of one saved version of a cloud project. A version can be filled from a web SDK
 * version, or loaded from and converted to ProjectVersionJson for local storage. FilePath and
 * IsModified are set only through Load or by callers, never from the web version, so they describe
 * local state.
 */
using System;
using DalroVio.Audio.Projects.Cloud.Models.Serializable;
using DalroVio.WebSDK.CloudProjects;
using DalroVio.WebSDK.CloudProjects.Enums;

using WsProjectVersion = DalroVio.WebSDK.CloudProjects.Models.ProjectVersion;

namespace DalroVio.Audio.Projects.Cloud.Models
{
    public class ProjectVersion
    {
        #region [Public Properties]

        public DateTime Creation { get; set; }

        public ProjectVersionFileFormat FileFormat { get; set; }

        public string FilePath { get; set; }

        public Guid ID { get; set; }

        public bool IsAutoSave { get; set; }

        public bool IsModified { get; set; }

        public DateTime LastModifiedDateTime { get; set; }

        public Guid LastModifiedUserId { get; set; }

        public string Name { get; set; }
        #endregion

        #region [Constructor]
        public ProjectVersion()
        {
        }

        /// <summary>
        /// Copies the cloud fields only; FilePath stays null and IsModified stays false.
        /// </summary>
        public ProjectVersion(WsProjectVersion version)
        {
            ID = version.Id;
            Name = version.Name;
            IsAutoSave = version.IsAutoSave;
            Creation = version.Creation;
            LastModifiedUserId = version.LastModifiedUser;
            LastModifiedDateTime = version.LastModifiedTime;
            FileFormat = version.VersionFileFormat;
        }
        #endregion

        /// <summary>
        /// Copies every field of the JSON form. The stored integer is cast back to the enum without
        /// checking, so an unknown number becomes an undefined enum value.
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
        /// Mirror of Load; the file format is written as its integer value.
        /// </summary>
        public ProjectVersionJson ToSerializableObject() => new ProjectVersionJson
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
