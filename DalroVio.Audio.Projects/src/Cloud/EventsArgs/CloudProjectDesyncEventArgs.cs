/*
 * Carries the details of a cloud project whose version was changed remotely by a collaborator: who
 * made the change, the project, and the old and new versions. Result and NewVersionName can be
 * set, so whoever handles the event can return a decision and a version name to the code that
 * raised it.
 */
using System;

using DalroVio.Audio.Projects.Cloud.Models;
using DalroVio.Audio.Projects.Enums;

namespace DalroVio.Audio.Projects.Cloud.EventsArgs
{
    public class CloudProjectDesyncEventArgs : EventArgs
    {
        public Collaborator Collaborator { get; }
        
        public Project Project { get; }
        
        public ProjectVersion OldProjectVersion { get; }
        
        public ProjectVersion NewProjectVersion { get; }

        /// <summary>
        /// Left at the enum's default value until a handler sets it.
        /// </summary>
        public CloudProjectDesynchResult Result { get; set; }
        public string NewVersionName { get; set; }

        public CloudProjectDesyncEventArgs(
            Collaborator userMadeRemoteChanges,
            Project remoteProject,
            ProjectVersion oldProjectVersion,
            ProjectVersion newProjectVersion,
            string defaultName)
        {
            Collaborator = userMadeRemoteChanges;
            Project = remoteProject;
            OldProjectVersion = oldProjectVersion;
            NewProjectVersion = newProjectVersion;
            // Starts with the default name supplied by the caller, so a handler that only sets
            // Result still leaves a usable version name.
            NewVersionName = defaultName;
        }
    }
}
