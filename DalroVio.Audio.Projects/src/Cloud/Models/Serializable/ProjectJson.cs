/*
 * JSON form of a project: the descriptive and contact fields, the offline flag, and the version
 * list. Collaborator model objects are stored directly.
 */
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Projects.Cloud.Models.Serializable
{
    public class ProjectJson : BaseItemJson
    {
        public bool IsInstallationMode { get; set; }

        public string Company { get; set; }

        public string Location { get; set; }

        public string LatLon { get; set; }

        public string Notes { get; set; }

        public string VerticalMarket { get; set; }

        public string ContactName { get; set; }

        public string ContactEmail { get; set; }

        public string ContactPhone { get; set; }

        public string ContactCompany { get; set; }

        public bool IsOffline { get; set; }

        /// <summary>
        /// Only code in this assembly can assign this list; it is not filled by any code shown
        /// here.
        /// </summary>
        public List<Guid> AuthorizedUsers { get; internal set; }

        public List<ProjectVersionJson> Versions { get; set; }

        public List<Collaborator> Collaborators { get; set; }
    }
}
