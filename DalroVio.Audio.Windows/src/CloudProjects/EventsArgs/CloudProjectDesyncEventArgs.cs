/*
 * Event data for a cloud project whose remote copy changed. It carries the collaborator who made
 * the remote changes, the project, and its old and new versions. Result and NewVersionName are the
 * only members with public setters, so a handler can fill them in for the code that raised the
 * event.
 */
using DalroVio.Audio.Windows.Enums;
using DalroVio.Audio.Projects.Enums;
using DalroVio.Audio.Windows.CloudProjects.Models;
using System;

namespace DalroVio.Audio.Windows.CloudProjects.EventsArgs
{
    public class CloudProjectDesyncEventArgs : System.EventArgs
    {
        public CloudProjectDesynchResult Result
        {
            get; set;
        }
        public Collaborator Collaborator
        {
            get; private set;
        }
        public Project Project
        {
            get; private set;
        }
        public ProjectVersion OldProjectVersion
        {
            get; private set;
        }
        public ProjectVersion NewProjectVersion
        {
            get; private set;
        }

        public string NewVersionName
        {
            get;
            set;
        }

        /// <summary>
        /// NewVersionName starts as defaultName, and a handler may replace it before the raiser
        /// reads it back.
        /// </summary>
        public CloudProjectDesyncEventArgs(Collaborator userMadeRemoteChanges, Project remoteProject, ProjectVersion oldProjectVersion, ProjectVersion newProjectVersion, string defaultName)
        {
            Collaborator = userMadeRemoteChanges;
            Project = remoteProject;
            OldProjectVersion = oldProjectVersion;
            NewProjectVersion = newProjectVersion;
            NewVersionName = defaultName;
        }
    }
}
