/*
 * JSON form of one project version, including the local file path and modified flag. The file
 * format is stored as an integer and cast to and from the enum by ProjectVersion.
 */
using System;
using DalroVio.WebSDK.CloudProjects;

namespace DalroVio.Audio.Projects.Cloud.Models.Serializable
{
    public class ProjectVersionJson
    {
        public Guid ID { get; set; }

        public string Name { get; set; }

        public bool IsAutoSave { get; set; }

        public DateTime Creation { get; set; }

        public DateTime LastModifiedDateTime { get; set; }

        public Guid LastModifiedUserId { get; set; }

        public string FilePath { get; set; }

        public bool IsModified { get; set; }

        public int FileFormat { get; set; }
    }
}
