/*
 * Models a cloud project as a leaf of the folder tree. It holds descriptive and contact fields,
 * its saved versions and its collaborators. It is built from a web SDK project or from ProjectJson
 * through Load, and ToSerializableObject returns the JSON form. Some properties are read live:
 * whether the project is the one currently open, and whether it has Universo devices.
 */
using System.Collections.Generic;
using System.Linq;

using DalroVio.Interfaces;
using DalroVio.Utilities;
using DalroVio.WebSDK.CloudProjects;
using DalroVio.WebSDK.CloudProjects.Models;

using CloudModelsProject = DalroVio.WebSDK.CloudProjects.Models.Project;

namespace DalroVio.Audio.Projects.Cloud.Models
{
    public sealed class Project : BaseItem
    {
        #region [Private members]

        private bool m_isOffline;

        #endregion
        #region [Public Properties]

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

        public List<ProjectVersion> Versions { get; set; }

        public List<Collaborator> Collaborators { get; set; }

        /// <summary>
        /// Compares against the project ID reported by the registered IProvideProjectInfos service
        /// on each read.
        /// </summary>
        public bool IsCurrentlyOpened =>
            ID == PIoC.Get<IProvideProjectInfos>().ProjectId;

        /// <summary>
        /// True when the manager's UniversoDevices dictionary has an entry for this ID; a null
        /// dictionary gives false.
        /// </summary>
        public bool IsUniversoEnabled =>
            CloudProjectsManager.Istance.UniversoDevices?.ContainsKey(ID) ?? false;

        /// <summary>
        /// Nothing can be moved into a project.
        /// </summary>
        public override bool AcceptMoveIn => false;

        public override bool IsOffline
        {
            get => m_isOffline;
            internal set
            {
                // Notifies only on a real change, which also applies when Load sets it.
                if (m_isOffline == value)
                {
                    return;
                }

                m_isOffline = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region [Constructor]

        public Project(Folder parent) : base(parent)
        {
            Collaborators = new List<Collaborator>();
            Versions = new List<ProjectVersion>();
        }

        public Project(
            Folder parent, 
            CloudModelsProject webProject) : this(parent)
        {
            // Uses false so the name from the cloud triggers no rename call back to it.
            SetName(webProject.Name, false);

            IsDeleted = webProject.IsDeleted;
            Creation = webProject.Creation;
            ID = webProject.Id;
            IsInstallationMode = webProject.IsInstallationMode;
            Company = webProject.Company;
            Location = webProject.Location;
            LatLon = webProject.LatLon;
            Notes = webProject.Notes;
            VerticalMarket = webProject.VerticalMarket;
            ContactName = webProject.ContactName;
            ContactEmail = webProject.ContactEmail;
            ContactPhone = webProject.ContactPhone;
            ContactCompany = webProject.ContactCompany;
            // Set directly from the web project's LastModifiedTime, unlike folders, which compute
            // it.
            LastModifiedDateTime = webProject.LastModifiedTime;
            // Starts with empty versions and collaborators; this constructor fills neither from
            // the web project.
            Collaborators = new List<Collaborator>();
            Versions = new List<ProjectVersion>();
        }
        #endregion

        #region [Public Methods]
        public override Serializable.BaseItemJson ToSerializableObject() => 
            new Serializable.ProjectJson()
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
                VerticalMarket = VerticalMarket,
                Versions = Versions?.Select(v => v.ToSerializableObject()).ToList(),
                Collaborators = Collaborators
            };

        public override void Load(Serializable.BaseItemJson source, Folder parent)
        {
            // Only ProjectJson is accepted; anything else throws InvalidOperationException.
            if (!(source is Serializable.ProjectJson projectJson))
            {
                throw new System.InvalidOperationException("Only project can be deserialized as project");
            }

            #region [Base properties]

            ID = source.ID;
            Creation = source.Creation;
            IsDeleted = source.IsDeleted;
            // Uses false so loading sends no rename to the cloud.
            SetName(source.Name, false);
            LastModifiedDateTime = source.LastModifiedDateTime;

            #endregion
            #region [Serializable object properties]

            Company = projectJson.Company;
            ContactCompany = projectJson.ContactCompany;
            ContactEmail = projectJson.ContactEmail;
            ContactName = projectJson.ContactName;
            ContactPhone = projectJson.ContactPhone;
            IsInstallationMode = projectJson.IsInstallationMode;
            // Goes through the internal setter, so a changed value raises PropertyChanged.
            IsOffline = projectJson.IsOffline;
            Location = projectJson.Location;
            LatLon = projectJson.LatLon;
            Notes = projectJson.Notes;
            VerticalMarket = projectJson.VerticalMarket;
            Parent = parent;
            // Each version entry is rebuilt through ProjectVersion.Load. Versions becomes null
            // when the JSON has no version list.
            Versions = projectJson.Versions?
                .Select(vj =>
                {
                    var version = new ProjectVersion();
                    version.Load(vj);

                    return version;
                })
                .ToList();
            // The list is copied into a new one, and an empty list is used when the JSON has none.
            Collaborators = projectJson.Collaborators?.ToList() ?? new List<Collaborator>();

            #endregion
        }
        #endregion
    }
}
