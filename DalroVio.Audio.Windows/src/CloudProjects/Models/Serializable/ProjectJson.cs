/*
 * JSON form of a project, holding the fields that Project.Load and Project.ToSerializableObject
 * exchange. Versions are nested as ProjectVersionJson, and collaborators are stored directly as
 * Collaborator objects.
 */
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Windows.CloudProjects.Models.Serializable
{
    public class ProjectJson : BaseItemJson
    {
        public bool IsInstallationMode
        {
            get; set;
        }
        public string Company
        {
            get; set;
        }
        public string Location
        {
            get; set;
        }
        public string LatLon
        {
            get; set;
        }
        public string Notes
        {
            get; set;
        }
        public string ContactName
        {
            get; set;
        }
        public string ContactEmail
        {
            get; set;
        }
        public string ContactPhone
        {
            get; set;
        }
        public string ContactCompany
        {
            get; set;
        }
        /// <summary>
        /// Saved for each project only. Folders have no such field because they derive the flag
        /// from their projects.
        /// </summary>
        public bool IsOffline
        {
            get; set;
        }
        public List<Guid> AuthorizedUsers
        {
            get; internal set;
        }
        public List<ProjectVersionJson> Versions
        {
            get; set;
        }
        public List<Collaborator> Collaborators
        {
            get; set;
        }
    }
}
