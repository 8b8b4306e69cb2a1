/*
 * Cloud project node of the tree, holding its site and contact details, its versions and its
 * collaborators. It is filled either from the web service model, with empty version and
 * collaborator lists, or from ProjectJson by Load. ToSerializableObject converts it back. Two
 * read-only flags are looked up outside the tree: whether this project is the one currently
 * opened, and whether the manager lists Universo devices for it. Nothing can be moved into a
 * project.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Windows.CloudProjects.Models.Serializable;
using DalroVio.Interfaces;
using DalroVio.Utilities;

namespace DalroVio.Audio.Windows.CloudProjects.Models
{
    public sealed class Project : BaseItem
    {
        public bool IsInstallationMode
        {
            get; set;
        }
        public string Company { get; set; }
        public string Location { get; set; }
        public string LatLon { get; set; }
        public string Notes { get; set; }
        public string ContactName { get; set; }
        public string ContactEmail { get; set; }
        public string ContactPhone { get; set; }
        public string ContactCompany { get; set; }

        private bool m_isOffline;
        /// <summary>
        /// Unlike Folder, the flag is stored per project and raises a change notification when it
        /// changes. Folders derive theirs from the projects below them.
        /// </summary>
        public override bool IsOffline
        {
            get
            {
                return m_isOffline;
            }
            internal set
            {
                if (m_isOffline == value)
                    return;
                m_isOffline = value;
                OnPropertyChanged("IsOffline");
            }
        }

        /// <summary>
        /// Compares this project's ID with the project ID reported by the IProvideProjectInfos
        /// service, each time the property is read.
        /// </summary>
        public bool IsCurrentlyOpened
        {
            get
            {
                return ID == PIoC.Get<IProvideProjectInfos>().ProjectId;
            }
        }

        public bool IsUniversoEnabled
        {
            get
            {
                // False when the device map is null or has no entry for this ID.
                return CloudProjectsManager.Istance.UniversoDevices?.ContainsKey(ID) ?? false;
            }
        }

        public List<ProjectVersion> Versions
        {
            get; set;
        }

        public List<Collaborator> Collaborators
        {
            get; set;
        }

        public override bool AcceptMoveIn
        {
            get
            {
                return false;
            }
        }

        public Project(Folder parent)
            : base(parent)
        {
            Collaborators = new List<Collaborator>();
            Versions = new List<ProjectVersion>();
        }

        /// <summary>
        /// Copies the web project's fields, including its last modified time. The name is set
        /// without a cloud rename.
        /// </summary>
        public Project(Folder parent, global::DalroVio.WebSDK.CloudProjects.Models.Project webProject)
            : this(parent)
        {
            SetName(webProject.Name, false);
            IsDeleted = webProject.IsDeleted;
            Creation = webProject.Creation;
            ID = webProject.Id;
            IsInstallationMode = webProject.IsInstallationMode;
            Company = webProject.Company;
            Location = webProject.Location;
            LatLon = webProject.LatLon;
            Notes = webProject.Notes;
            ContactName = webProject.ContactName;
            ContactEmail = webProject.ContactEmail;
            ContactPhone = webProject.ContactPhone;
            ContactCompany = webProject.ContactCompany;
            LastModifiedDateTime = webProject.LastModifiedTime;
            Collaborators = new List<Collaborator>();
            Versions = new List<ProjectVersion>();
        }

        /// <summary>
        /// Versions are converted one by one, and the result stays null when the list is null.
        /// Collaborators is handed over as the same list instance.
        /// </summary>
        public override BaseItemJson ToSerializableObject()
        {
            var json = new ProjectJson()
            {
                ID = ID,
                Creation = Creation,
                IsDeleted = IsDeleted,
                Name = Name,
                LastModifiedDateTime = LastModifiedDateTime,
                Company = Company,
                ContactCompany = ContactCompany,
                ContactEmail = ContactEmail,
                ContactName = ContactName,
                ContactPhone = ContactPhone,
                IsInstallationMode = IsInstallationMode,
                IsOffline = IsOffline,
                Location = Location,
                LatLon = LatLon,
                Notes = Notes,
                Versions = Versions?.Select(v => v.ToSerializableObject()).ToList(),
                Collaborators = Collaborators
            };

            return json;
        }

        /// <summary>
        /// Any source other than ProjectJson throws. Versions are rebuilt through
        /// ProjectVersion.Load, and Collaborators is copied into a new list; each list stays null
        /// when the source has none. Setting IsOffline here raises its change notification.
        /// </summary>
        public override void Load(BaseItemJson source, Folder parent)
        {
            var projectSrc = source as ProjectJson;
            if (projectSrc == null)
                throw new InvalidOperationException("Only project can be deserialized as project");

            ID = projectSrc.ID;
            Creation = projectSrc.Creation;
            IsDeleted = projectSrc.IsDeleted;
            SetName(projectSrc.Name, false);
            LastModifiedDateTime = projectSrc.LastModifiedDateTime;
            Company = projectSrc.Company;
            ContactCompany = projectSrc.ContactCompany;
            ContactEmail = projectSrc.ContactEmail;
            ContactName = projectSrc.ContactName;
            ContactPhone = projectSrc.ContactPhone;
            IsInstallationMode = projectSrc.IsInstallationMode;
            IsOffline = projectSrc.IsOffline;
            Location = projectSrc.Location;
            LatLon = projectSrc.LatLon;
            Notes = projectSrc.Notes;
            Parent = parent;
            Versions = projectSrc.Versions?.Select(vj =>
            {
                var v = new ProjectVersion();
                v.Load(vj);
                return v;
            }).ToList();
            Collaborators = projectSrc.Collaborators?.ToList();
        }
    }
}
