/*
 * Pairs a project version with the state reported for an attempt to save it; both values are fixed
 * at construction.
 */
using DalroVio.Audio.Projects.Enums;
using DalroVio.WebSDK.CloudProjects.Models;

namespace DalroVio.Audio.Projects.Cloud.EventsArgs
{
    public class ProjectVersionSaveResult
    {
        public SaveProjectVersionResultState Result { get; }

        public ProjectVersion ProjectVersion { get; }

        public ProjectVersionSaveResult(ProjectVersion version, SaveProjectVersionResultState result)
        {
            ProjectVersion = version;
            Result = result;
        }
    }
}
